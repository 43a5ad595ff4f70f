namespace JsonDataClass.Sync
{
    /// <summary>
    /// Id range of the item serials changed after the date asked for; 0 and 0 when there are none.
    /// </summary>
    public class JsonBatchRangeResponse : JsonResponse
    {
        public int StartId { get; set; }
        public int LastId { get; set; }
    }
}
