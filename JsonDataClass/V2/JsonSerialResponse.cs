/*
 * Reply with the pallets of the requested orders and each order's issue state.
 */
using System.Collections.Generic;

namespace JsonDataClass.V2
{
    public class JsonSerialResponse : JsonResponse
    {
        public List<JsonSerial> SerialNos { get; set; }
        public List<JsonDeliveryOrder> Orders { get; set; }
    }
}
