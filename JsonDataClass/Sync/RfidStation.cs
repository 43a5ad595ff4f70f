/*
 * A named station with a description and the readers that belong to it.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class RfidStation
    {
        public string StationName { get; set; }
        public string Description { get; set; }
        public List<RFIDReadersConfig> ReaderList { get; set; }
    }
}
