/*
 * Serials posted together with the code of their store.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class JsonPosting
    {
        public List<JsonSerialInfo> Serials { get; set; }
        public string StoreCode { get; set; }
    }
}
