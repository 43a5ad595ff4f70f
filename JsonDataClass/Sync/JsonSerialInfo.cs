/*
 * An item serial's fields; MarkSoldSerialModel copies all six, and CreatedDate may be null.
 */
using System;

namespace JsonDataClass.Sync
{
    public class JsonSerialInfo
    {
        public string Epc { get; set; }
        public string ItemMasterCode { get; set; }
        public string Remark { get; set; }
        public string PosId { get; set; }
        public int Qty { get; set; }
        public DateTime? CreatedDate { get; set; }
    }
}
