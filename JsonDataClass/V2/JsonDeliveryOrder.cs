namespace JsonDataClass.V2
{
    /// <summary>
    /// IsIssued turns true once every pallet of the order is issued.
    /// </summary>
    public class JsonDeliveryOrder
    {
        public string OrderNo { get; set; }
        public bool IsIssued { get; set; }
    }
}
