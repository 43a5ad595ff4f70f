/*
 * Names three in-house TPO adjustment kinds, full, partial and loose, each tagged with a
 * Description code.
 */
using System.ComponentModel;

namespace JsonDataClass.TeldeLix
{
    public enum TPOInHouseAdjustmentType
    {
        [Description("TPO IHF")]
        SalesReturn_Full,
        [Description("TPO IHP")]
        SalesReturn_Partial,
        [Description("TPO IHL")]
        SalesReturn_Loose
    }
}
