/*
 * Pallets posted in one request, each as a JsonSerial.
 */
using System.Collections.Generic;

namespace JsonDataClass.V2
{
    public class JsonSerialPosting
    {
        public List<JsonSerial> Serials { get; set; }
    }
}
