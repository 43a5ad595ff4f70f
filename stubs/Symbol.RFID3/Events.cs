// Stand-in for the reader maker's RFID3 host library: read and status notifications. The Notify…
// flags and AttachTagDataWithReadEvent are kept as set; the stand-in raises every event it has.
namespace Symbol.RFID3
{
    public class Events
    {
        public event EventHandler<ReadEventArgs> ReadNotify;
        public event EventHandler<StatusEventArgs> StatusNotify;

        public bool AttachTagDataWithReadEvent { get; set; }
        public bool NotifyGPIEvent { get; set; }
        public bool NotifyAntennaEvent { get; set; }
        public bool NotifyReaderDisconnectEvent { get; set; }
        public bool NotifyBufferFullEvent { get; set; }
        public bool NotifyBufferFullWarningEvent { get; set; }
        public bool NotifyAccessStartEvent { get; set; }
        public bool NotifyAccessStopEvent { get; set; }
        public bool NotifyInventoryStartEvent { get; set; }
        public bool NotifyInventoryStopEvent { get; set; }
        public bool NotifyReaderExceptionEvent { get; set; }

        internal void RaiseRead(object sender, TagData tag)
        {
            ReadNotify?.Invoke(sender, new ReadEventArgs(new ReadEventData(AttachTagDataWithReadEvent ? tag : null)));
        }

        internal void RaiseStatus(object sender, STATUS_EVENT_TYPE type)
        {
            StatusNotify?.Invoke(sender, new StatusEventArgs(new StatusEventData(type)));
        }

        public class ReadEventArgs(ReadEventData readEventData) : EventArgs
        {
            public ReadEventData ReadEventData { get; } = readEventData;
        }

        /// <summary>
        /// TagData is the read itself only when AttachTagDataWithReadEvent is set; otherwise the
        /// read waits in the buffer for GetReadTags.
        /// </summary>
        public class ReadEventData(TagData tagData)
        {
            public TagData TagData { get; } = tagData;
        }

        public class StatusEventArgs(StatusEventData statusEventData) : EventArgs
        {
            public StatusEventData StatusEventData { get; } = statusEventData;
        }

        public class StatusEventData(STATUS_EVENT_TYPE statusEventType)
        {
            public STATUS_EVENT_TYPE StatusEventType { get; } = statusEventType;
        }

        public enum STATUS_EVENT_TYPE
        {
            GPI_EVENT,
            BUFFER_FULL_WARNING_EVENT,
            BUFFER_FULL_EVENT,
            INVENTORY_START_EVENT,
            INVENTORY_STOP_EVENT,
            DISCONNECTION_EVENT,
            NXP_EAS_ALARM_EVENT,
            READER_EXCEPTION_EVENT,
            HANDHELD_TRIGGER_EVENT,
            DEBUG_INFO_EVENT,
            TEMPERATURE_ALARM_EVENT
        }
    }
}
