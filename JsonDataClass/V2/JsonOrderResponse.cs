/*
 * Reply listing, per vehicle, the orders and pallets still to load.
 */
using System.Collections.Generic;

namespace JsonDataClass.V2
{
    public class JsonOrderResponse : JsonResponse
    {
        public List<JsonOrder> Orders { get; set; }
    }
}
