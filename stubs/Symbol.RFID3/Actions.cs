// Stand-in for the reader maker's RFID3 host library: inventory and the buffer of reads.
namespace Symbol.RFID3
{
    public class Actions
    {
        private readonly Queue<TagData> _buffer = new Queue<TagData>();

        internal Actions(RFIDReader reader)
        {
            Inventory = new Inventory(reader);
        }

        public PreFilters PreFilters { get; } = new PreFilters();
        public Inventory Inventory { get; }

        /// <summary>
        /// Takes up to max reads from the buffer, or null when there are none.
        /// </summary>
        public TagData[] GetReadTags(int max)
        {
            lock (_buffer)
            {
                if (_buffer.Count == 0)
                    return null;
                var tags = new List<TagData>();
                while (tags.Count < max && _buffer.Count > 0)
                    tags.Add(_buffer.Dequeue());
                return tags.ToArray();
            }
        }

        /// <summary>
        /// Keeps a read only while an inventory runs and only from one of its antennas.
        /// </summary>
        internal bool Buffer(TagData tag)
        {
            if (!Inventory.Running || !Inventory.Antennas.Contains(tag.AntennaID))
                return false;
            lock (_buffer)
                _buffer.Enqueue(tag);
            return true;
        }
    }

    /// <summary>
    /// The stand-in never holds pre-filters, so there is nothing to delete.
    /// </summary>
    public class PreFilters
    {
        public void DeleteAll()
        {
        }
    }

    public class Inventory
    {
        private readonly RFIDReader _reader;

        internal Inventory(RFIDReader reader)
        {
            _reader = reader;
        }

        internal volatile bool Running;
        internal ushort[] Antennas = Array.Empty<ushort>();

        public void Perform(PostFilter postFilter, TriggerInfo triggerInfo, AntennaInfo antennaInfo)
        {
            _reader.EnsureConnected();
            Antennas = antennaInfo.AntennaID;
            Running = true;
            _reader.Events.RaiseStatus(_reader, Events.STATUS_EVENT_TYPE.INVENTORY_START_EVENT);
        }

        public void Stop()
        {
            _reader.EnsureConnected();
            Running = false;
            _reader.Events.RaiseStatus(_reader, Events.STATUS_EVENT_TYPE.INVENTORY_STOP_EVENT);
        }
    }

    /// <summary>
    /// The stand-in filters no reads after the fact: every read on the inventory's antennas is kept.
    /// </summary>
    public class PostFilter
    {
    }

    /// <summary>
    /// The stand-in's inventory starts on Perform and stops on Stop, with no other trigger.
    /// </summary>
    public class TriggerInfo
    {
    }

    public class AntennaInfo(ushort[] antennaID)
    {
        public ushort[] AntennaID { get; } = antennaID;
    }

    public class TagData
    {
        public string TagID { get; set; }
        public short PeakRSSI { get; set; }
        public ushort AntennaID { get; set; }
        public int TagSeenCount { get; set; }

        /// <summary>
        /// Reads "EPC ANTENNA RSSI COUNT"; a line of any other shape is no read and gives null.
        /// </summary>
        internal static TagData Parse(string line)
        {
            var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 4 && ushort.TryParse(parts[1], out var antenna)
                && short.TryParse(parts[2], out var rssi) && int.TryParse(parts[3], out var count))
                return new TagData { TagID = parts[0], AntennaID = antenna, PeakRSSI = rssi, TagSeenCount = count };
            return null;
        }
    }
}
