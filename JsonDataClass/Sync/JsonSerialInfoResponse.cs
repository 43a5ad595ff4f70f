/*
 * Reply holding the item serials that SyncUserControl fetches for one id range.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class JsonSerialInfoResponse : JsonResponse
    {
        public List<JsonSerialInfo> Serials { get; set; }
    }
}
