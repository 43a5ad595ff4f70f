/*
 * A reader, by IP address and model, with AntConfig settings for its antennas.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class RFIDReadersConfig
    {
        public string IPAddress { get; set; }
        public string Model { get; set; }
        public List<AntConfig> Configs { get; set; }
    }
}
