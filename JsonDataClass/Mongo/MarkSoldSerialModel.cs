using JsonDataClass.Sync;

namespace JsonDataClass.Mongo
{
    /// <summary>
    /// A mark-sold serial as the local store keeps it; its fields are those of JsonSerialInfo.
    /// </summary>
    public class MarkSoldSerialModel : JsonSerialInfo
    {
        public MarkSoldSerialModel()
        {
        }

        /// <summary>
        /// Takes over a serial as the server sends it.
        /// </summary>
        public MarkSoldSerialModel(JsonSerialInfo serial)
        {
            Epc = serial.Epc;
            ItemMasterCode = serial.ItemMasterCode;
            Remark = serial.Remark;
            PosId = serial.PosId;
            Qty = serial.Qty;
            CreatedDate = serial.CreatedDate;
        }
    }
}
