// Stand-in for the reader maker's RFID3 host library: reader configuration. Antennas 1 to 4 exist
// and are connected.
namespace Symbol.RFID3
{
    public class ReaderConfig
    {
        internal ReaderConfig(ReaderCapabilities capabilities)
        {
            Antennas = new Antennas(capabilities);
        }

        public Antennas Antennas { get; }
    }

    public class Antennas
    {
        private readonly Dictionary<int, Antenna> _antennas;

        internal Antennas(ReaderCapabilities capabilities)
        {
            _antennas = AvailableAntennas.ToDictionary(id => (int)id, id => new Antenna(capabilities));
        }

        public ushort[] AvailableAntennas { get; } = { 1, 2, 3, 4 };

        public Antenna this[int antennaId] => _antennas.TryGetValue(antennaId, out var antenna)
            ? antenna
            : throw new InvalidUsageException("No antenna " + antennaId);

        public class Antenna
        {
            private readonly ReaderCapabilities _capabilities;
            private Config _config = new Config();
            private SingulationControl _singulation = new SingulationControl();

            internal Antenna(ReaderCapabilities capabilities)
            {
                _capabilities = capabilities;
            }

            public PhysicalProperties GetPhysicalProperties() => new PhysicalProperties { IsConnected = true };

            public Config GetConfig() => new Config
            {
                TransmitPowerIndex = _config.TransmitPowerIndex,
                TransmitFrequencyIndex = _config.TransmitFrequencyIndex,
                ReceiveSensitivityIndex = _config.ReceiveSensitivityIndex
            };

            public void SetConfig(Config config)
            {
                if (config.TransmitPowerIndex >= _capabilities.TransmitPowerLevelValues.Length)
                    throw new InvalidUsageException("Transmit power index " + config.TransmitPowerIndex + " is out of range");
                _config = config;
            }

            public SingulationControl GetSingulationControl() => new SingulationControl { Session = _singulation.Session };

            public void SetSingulationControl(SingulationControl singulation)
            {
                _singulation = singulation;
            }

            /// <summary>
            /// The stand-in has a single RF mode, index 0.
            /// </summary>
            public uint GetRFMode() => 0;
        }

        public class Config
        {
            public ushort TransmitPowerIndex { get; set; }
            public ushort TransmitFrequencyIndex { get; set; }
            public ushort ReceiveSensitivityIndex { get; set; }
        }

        public class PhysicalProperties
        {
            public bool IsConnected { get; set; }
        }

        public class SingulationControl
        {
            public SESSION Session { get; set; }
        }
    }

    public enum SESSION
    {
        SESSION_S0
    }
}
