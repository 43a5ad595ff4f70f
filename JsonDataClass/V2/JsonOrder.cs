using System.Collections.Generic;

namespace JsonDataClass.V2
{
    /// <summary>
    /// The delivery orders of one vehicle that still have pallets to load, with those pallets.
    /// </summary>
    public class JsonOrder
    {
        public List<long> OrderIds { get; set; }
        public JsonVehicle Vehicle { get; set; }
        public List<string> PalletSerials { get; set; }
    }
}
