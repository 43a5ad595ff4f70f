/*
 * Reply carrying RFID reader configurations, each with its antenna settings.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class JsonReaderCfgResponse : JsonResponse
    {
        public List<RFIDReadersConfig> Readers { get; set; }
    }
}
