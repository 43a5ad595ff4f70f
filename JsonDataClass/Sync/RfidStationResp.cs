/*
 * Reply listing RFID stations, each with its readers and their antennas.
 */
using System.Collections.Generic;

namespace JsonDataClass.Sync
{
    public class RfidStationResp : JsonResponse
    {
        public List<RfidStation> Stations { get; set; }
    }
}
