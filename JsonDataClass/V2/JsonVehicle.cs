/*
 * A vehicle's number and its list of EPCs.
 */
using System.Collections.Generic;

namespace JsonDataClass.V2
{
    public class JsonVehicle
    {
        public string VehicleNo { get; set; }
        public List<string> VehicleEpc { get; set; }
    }
}
