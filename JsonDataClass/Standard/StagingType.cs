/*
 * Names the staging kinds: a default plus receiving, issuance and picking.
 */
namespace JsonDataClass.Standard
{
    public enum StagingType
    {
        Default,
        Receiving,
        Issuance,
        Picking
    }
}
