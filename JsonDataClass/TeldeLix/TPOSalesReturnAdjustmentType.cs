/*
 * Names three sales-return TPO adjustment kinds, full, partial and loose, each tagged with a
 * Description code.
 */
using System.ComponentModel;

namespace JsonDataClass.TeldeLix
{
    public enum TPOSalesReturnAdjustmentType
    {
        [Description("TPO SRF")]
        SalesReturn_Full,
        [Description("TPO SRP")]
        SalesReturn_Partial,
        [Description("TPO SRL")]
        SalesReturn_Loose
    }
}
