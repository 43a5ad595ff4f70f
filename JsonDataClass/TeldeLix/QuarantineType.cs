/*
 * Names two quarantine kinds: plain quarantine and sales return.
 */
namespace JsonDataClass.TeldeLix
{
    public enum QuarantineType
    {
        QUARANTINE,
        SALES_RETURN
    }
}
