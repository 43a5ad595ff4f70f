/*
 * Names three sales-return disposal adjustment kinds, full, partial and loose, each tagged with a
 * Description code.
 */
using System.ComponentModel;

namespace JsonDataClass.TeldeLix
{
    public enum DisposalSalesReturnAdjustmentType
    {
        [Description("DISP SRF")]
        SalesReturn_Full,
        [Description("DISP SRP")]
        SalesReturn_Partial,
        [Description("DISP SRL")]
        SalesReturn_Loose
    }
}
