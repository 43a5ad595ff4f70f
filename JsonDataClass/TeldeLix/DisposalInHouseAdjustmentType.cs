/*
 * Names three in-house disposal adjustment kinds, full, partial and loose, each tagged with a
 * Description code.
 */
using System.ComponentModel;

namespace JsonDataClass.TeldeLix
{
    public enum DisposalInHouseAdjustmentType
    {
        [Description("DISP IHF")]
        InHouse_Full,
        [Description("DISP IHP")]
        InHouse_Partial,
        [Description("DISP IHL")]
        InHouse_Loose
    }
}
