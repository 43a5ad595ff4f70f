namespace JsonDataClass.Sync
{
    /// <summary>
    /// One antenna of a reader: Power in dBm, the minimum RSSI and seen count a read must reach, and
    /// the seconds a posted tag is held before it is posted again.
    /// </summary>
    public class AntConfig
    {
        public int AntNo { get; set; }
        public decimal Power { get; set; }
        public bool Enable { get; set; }
        public int SeenCount { get; set; }
        public double RSSI { get; set; }
        public int TagHoldSecond { get; set; }
    }
}
