/*
 * Plain settings and status record for one antenna: power, hold time, tag count, signal strength,
 * location and an EPC pattern, with no logic.
 */
namespace CalvoRo.Models
{
    public class AntennaModel()
    {
        public ushort AntennaId { get; set; }
        public bool IsEnabled { get; set; }
        public decimal Power { get; set; }
        public bool IsConnected { get; set; }
        public int HoldSec { get; set; }
        public int TagCount { get; set; }
        public int Rssi { get; set; }
        public string Location { get; set; }
        public string EpcPattern { get; set; }
    }
}
