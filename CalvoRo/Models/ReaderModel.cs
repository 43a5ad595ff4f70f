/*
 * Wraps one RFID reader connection: a background worker connects, disconnects or force-disconnects
 * according to a typed request, and its completion handler wires reader events, applies antenna
 * settings and starts an inventory after a successful connect. Read notifications pull buffered
 * tags from the reader and merge them by EPC into a list kept for the model's lifetime, raising
 * TagRead with a fresh array snapshot each time. Status notifications track whether inventory is
 * running, drain the tag buffer when it nears full, and report reader disconnects. ReaderName,
 * Station and AntennaList must be assigned before the connect completes, since the completion and
 * read paths use them.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Threading;
using CalvoRo.Helpers;
using Symbol.RFID3;
using Config = Symbol.RFID3.Antennas.Config;
using System.Text.Json;

namespace CalvoRo.Models
{
    public class ReaderModel : INotifyPropertyChanged
    {
        /// <summary>
        ///     Component model
        /// </summary>
        public RFIDReader RfidReader;

        /// <summary>
        /// Only entries with IsEnabled are configured and passed to the inventory; their
        /// IsConnected is set to true when the reader reports the physical antenna connected.
        /// </summary>
        public List<AntennaModel> AntennaList { get; set; }

        #region UI publics

        /// <summary>
        /// DoWork sets IsConnected on a thread-pool thread, so PropertyChanged for it is raised on
        /// that thread in those cases.
        /// </summary>
        private bool _isConnected;

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                _isConnected = value;
                OnPropertyChanged(nameof(IsConnected));
            }
        }

        /// <summary>
        /// IsReading follows the reader's inventory start and stop status events, not the calls to
        /// StartRfidReading or StopRfidReading.
        /// </summary>
        private bool _isReading;

        public bool IsReading
        {
            get => _isReading;
            set
            {
                _isReading = value;
                OnPropertyChanged(nameof(IsReading));
            }
        }

        /// <summary>
        /// ReaderName and Station are copied into every tag on each read, and ReaderName is also
        /// the value passed to ConnectStatus.
        /// </summary>
        public string ReaderName { get; set; }
        public string Location { get; set; }

        public string Station { get; set; }


        #endregion

        #region RFIDComponent vars

        private delegate void UpdateRead(Events.ReadEventData eventData);

        private delegate void UpdateStatus(Events.StatusEventData eventData);

        internal delegate void TagReadHandler(TagModel[] tags);

        internal delegate void DisconnectStatusEvent(bool success);

        internal delegate void ConnectStatusEvent(string model);

        #endregion

        /// <summary>
        ///     Fire when tag is read
        /// </summary>
        private event UpdateRead RfidReadEvent;

        /// <summary>
        ///     Fire when status changed
        /// </summary>
        private event UpdateStatus RfidStatusEvent;

        /// <summary>
        ///     Tag Read UI event
        /// </summary>
        internal event TagReadHandler TagRead;

        /// <summary>
        ///     Disconnect ui event
        /// </summary>
        internal event DisconnectStatusEvent DisconnectStatus;

        internal event ConnectStatusEvent ConnectStatus;

        /// <summary>
        /// One worker serves connect, disconnect and force-disconnect requests, so only one can run
        /// at a time; a request made while it is busy makes RunWorkerAsync throw, and the callers'
        /// catch blocks drop it.
        /// </summary>
        private readonly BackgroundWorker connectBackgroundWorker;
        private readonly BackgroundWorker readBackgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Accumulated tags keyed by trimmed EPC; nothing in this class removes entries, so the
        /// list grows with each distinct tag seen.
        /// </summary>
        private List<TagModel> tags = new List<TagModel>();

        /// <summary>
        ///     Initialize reader model and connect to the reader
        /// </summary>
        /// <param name="ip"></param>
        public ReaderModel(string ip)
        {
            // The private read and status events each get exactly this one handler by assignment,
            // so reader notifications route only to TagReadEvent and StatusEvent.
            RfidReadEvent = TagReadEvent;
            RfidStatusEvent = StatusEvent;

            connectBackgroundWorker = new BackgroundWorker();
            connectBackgroundWorker.WorkerReportsProgress = true;
            connectBackgroundWorker.DoWork += ConnectBackgroundWorker_DoWork;
            connectBackgroundWorker.ProgressChanged += ConnectBackgroundWorker_ProgressChanged;
            connectBackgroundWorker.RunWorkerCompleted += ConnectBackgroundWorker_RunWorkerCompleted;

            readBackgroundWorker.DoWork += ReadBackgroundWorker_DoWork;

            IPAddress = ip;

            // Connecting starts before the constructor returns, using the given address and the
            // default port 5084.
            Connect(ip);
        }

        /// <summary>
        /// Set only from the constructor here; the reconnect after a Disconnect uses the reader's
        /// HostName and Port instead.
        /// </summary>
        public string IPAddress { get; set; }

        private void ReadBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }

        private void ConnectBackgroundWorker_DoWork(object sender, DoWorkEventArgs workEventArgs)
        {
            // Type selects one of three branches by exact string match; any other value leaves
            // Result null and the completion handler does nothing.
            JsonConnect connection = workEventArgs.Argument as JsonConnect;

            #region Connect To RFID Component

            if (connection.Type == "Connect")
            {
                // A new RFIDReader replaces the previous instance on each connect, so the
                // completion handler attaches the event handlers again to the new object.
                RfidReader = new RFIDReader(connection.Ip, connection.Port, 0);
                try
                {
                    RfidReader.Connect();

                    // The Result strings are matched literally in the completion handler, so they
                    // must stay in step with it.
                    workEventArgs.Result = "Connect Succeed";

                    LogHelper.LogWrite("Reader Connected");
                    
                    IsConnected = true;//is connected
                    
                }
                catch (OperationFailureException ex)
                {
                    // A status description matches none of the expected result strings, so a
                    // failed connect ends without ConnectStatus or a retry.
                    workEventArgs.Result = ex.StatusDescription;

                    LogHelper.LogWrite(ex+"");
                }
                catch (Exception e)
                {
                    // Other exceptions leave Result null, so the completion handler takes no
                    // action.
                    LogHelper.LogWrite(e);
                }
            }

            #endregion

            #region Disconnect Component

            else if (connection.Type == "Disconnect")
            {
                try
                {
                    RfidReader.Dispose();
                    // Waits 60 seconds after releasing the reader before reporting success, which
                    // in turn triggers the reconnect in the completion handler.
                    Thread.Sleep(60000);
                    
                    workEventArgs.Result = "Disconnect Succeed";
                }
                catch (OperationFailureException ex)
                {
                    workEventArgs.Result = ex.Result;
                    LogHelper.LogWrite(ex.StackTrace);
                }
                catch (Exception e)
                {
                    LogHelper.LogWrite(e);
                }
            }

            #endregion

            #region Force Disconnect Component

            else if (connection.Type == "Force-Disconnect")
            {
                try
                {
                    // IsConnected drops before the inventory is stopped and the link closed, so
                    // observers see the disconnect even if the stop or disconnect then throws.
                    IsConnected = false;
                    
                    StopRfidReading();

                    RfidReader.Disconnect();
                    workEventArgs.Result = "Force-Disconnect Succeed";
                }
                catch (OperationFailureException ex)
                {
                    workEventArgs.Result = ex.Result;
                    LogHelper.LogWrite(ex.StackTrace);
                }
                catch (Exception e)
                {
                    LogHelper.LogWrite(e);
                }
            }

            #endregion
        }

        private void ConnectBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs progressEventArgs)
        {
        }


        /// <summary>
        /// Runs after DoWork finishes, through the synchronization context captured when
        /// RunWorkerAsync was called, and dispatches on the Result string set there.
        /// </summary>
        private void ConnectBackgroundWorker_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs connectEventArgs)
        {
            try
            {
                if (connectEventArgs.Result != null)
                {
                    if (connectEventArgs.Result.ToString().Equals("Connect Succeed"))
                    {
                        // Prefilters are cleared before reading so no prefilter already stored on
                        // the reader narrows the inventory.
                        RfidReader.Actions.PreFilters.DeleteAll();
                        RfidReader.Events.ReadNotify += Events_ReadNotify;
                        // With tag data not attached to read events, TagReadEvent ignores the
                        // event data and pulls tags with GetReadTags instead.
                        RfidReader.Events.AttachTagDataWithReadEvent = false;
                        RfidReader.Events.StatusNotify += Events_StatusNotify;


                        // These flags enable the status events that StatusEvent handles, including
                        // the buffer-full ones that drain tags and the disconnect one that clears
                        // IsConnected.
                        RfidReader.Events.NotifyGPIEvent = true;
                        RfidReader.Events.NotifyAntennaEvent = true;
                        RfidReader.Events.NotifyReaderDisconnectEvent = true;
                        RfidReader.Events.NotifyBufferFullEvent = true;
                        RfidReader.Events.NotifyBufferFullWarningEvent = true;
                        RfidReader.Events.NotifyAccessStartEvent = true;
                        RfidReader.Events.NotifyAccessStopEvent = true;
                        RfidReader.Events.NotifyInventoryStartEvent = true;
                        RfidReader.Events.NotifyInventoryStopEvent = true;
                        RfidReader.Events.NotifyReaderExceptionEvent = true;

                        // Reading starts before ConnectStatus fires, so listeners hear of the
                        // connect only after the inventory request was made.
                        StartRfidReading();
                        ConnectStatus?.Invoke(ReaderName);
                    }
                    else if (connectEventArgs.Result.ToString().Equals("Disconnect Succeed"))
                    {
                        // Reconnects to the host and port of the reader just released. The connect
                        // result then comes back through this same handler.
                        Connect(RfidReader.HostName, RfidReader.Port);
                    }
                    else if (connectEventArgs.Result.ToString().Equals("Force-Disconnect Succeed"))
                    {
                        // Force-disconnect success is reported through the same DisconnectStatus
                        // event that a reader disconnection raises in StatusEvent.
                        DisconnectStatus?.Invoke(true);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void ConfigureAntennas()
        {
            try
            {
                // A null AntennaList throws here and is logged by the last catch, leaving all
                // antennas unconfigured.
                var enabledAntennas = AntennaList.Where(x => x.IsEnabled);
                foreach (var antenna in enabledAntennas)
                {
                    var antennasInfo = RfidReader.Config.Antennas.AvailableAntennas;
                    // Antennas reported as not physically connected are skipped, and their
                    // IsConnected is left unchanged rather than set to false.
                    if (RfidReader.Config.Antennas[antenna.AntennaId].GetPhysicalProperties().IsConnected)
                    {
                        antenna.IsConnected = true;

                        // Config and singulation settings are read, changed and written back per
                        // antenna, so fields not touched here keep the reader's current values.
                        var antennaConfig = RfidReader.Config.Antennas[antenna.AntennaId].GetConfig();
                        var singulationConfig = RfidReader.Config.Antennas[antenna.AntennaId].GetSingulationControl();
                        var refMode = RfidReader.Config.Antennas[antenna.AntennaId].GetRFMode();


                        var maxTransmitPower =
                            RfidReader.ReaderCapabilities.TransmitPowerLevelValues.LastOrDefault();
                        // Power is scaled by 100 to match TransmitPowerLevelValues and capped at
                        // the last entry. For example, a Power of 27.5 becomes 2750. The index is
                        // that of the first level at or above the scaled value, so a power between
                        // two levels takes the higher one and a power below the table the lowest.
                        var antennaPower = antenna.Power * 100 > maxTransmitPower
                            ? maxTransmitPower
                            : antenna.Power * 100;
                        var antennaPowerIndex =
                            Array.FindIndex(RfidReader.ReaderCapabilities.TransmitPowerLevelValues,
                                x => x >= antennaPower);

                        //setup antenna config
                        antennaConfig.TransmitPowerIndex = (ushort) antennaPowerIndex;
                        antennaConfig.TransmitFrequencyIndex = 1;
                        antennaConfig.ReceiveSensitivityIndex = 0;
                        // Session S0 is applied to every configured antenna through the
                        // singulation settings written below.
                        singulationConfig.Session = SESSION.SESSION_S0;

                        RfidReader.Config.Antennas[antenna.AntennaId].SetConfig(antennaConfig);
                        RfidReader.Config.Antennas[antenna.AntennaId].SetSingulationControl(singulationConfig);
                    }
                }
            }
            catch (OperationFailureException e)
            {
                LogHelper.LogWrite("Configure Antennas Error: " + e.Message);
            }
            catch (InvalidUsageException e)
            {
                LogHelper.LogWrite("Configure Antennas Error: " + e.Message);
            }
            catch (Exception e)
            {
                LogHelper.LogWrite("Configure Antennas Error: " + e.Message);
            }
        }

        /// <summary>
        /// The outcome arrives through DisconnectStatus(true) once the worker completes; a busy
        /// worker drops the request.
        /// </summary>
        public void ForceDisconnect()
        {
            try
            {
                connectBackgroundWorker.RunWorkerAsync(new JsonConnect
                {
                    Type = "Force-Disconnect"
                });
            }
            catch
            {
            }
        }

        /// <summary>
        ///     Connect component ui event
        /// </summary>
        /// <param name="ip"></param>
        public void Connect(string ip, uint port = 5084)
        {
            // The connect itself runs on the worker, so this returns before the reader is
            // connected; success is reported through ConnectStatus.
            try
            {
                connectBackgroundWorker.RunWorkerAsync(new JsonConnect
                {
                    Type = "Connect",
                    Ip = ip,
                    Port = port
                });
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        ///     Start reading in zebra component
        /// </summary>
        public void StartRfidReading()
        {
            try
            {
                // Does nothing before the first connect attempt has created a reader.
                if (RfidReader != null)
                {
                    // Antenna settings are applied before the inventory starts so the new power
                    // and session take effect for it.
                    ConfigureAntennas();

                    // The inventory uses an empty post filter and default trigger, and reads on
                    // the IDs of all enabled antennas, including ones ConfigureAntennas skipped as
                    // not connected.
                    RfidReader.Actions.Inventory.Perform(new PostFilter(), new TriggerInfo(),
                        new AntennaInfo(AntennaList.Where(x => x.IsEnabled).Select(x => x.AntennaId).ToArray()));
                }
            }
            catch (OperationFailureException ex)
            {
                LogHelper.LogWrite("Start Rfid Read Error: " + ex.Message);
            }
            catch (InvalidUsageException ex)
            {
                LogHelper.LogWrite("Start Rfid Read Error: " + ex.Message);
            }
            catch (Exception ex)
            {
                LogHelper.LogWrite("Start Rfid Read Error: " + ex.Message);
            }
        }

        public void StopRfidReading()
        {
            try
            {
                // Reader errors during stop are ignored; a null reader ends up in the last catch
                // and is logged.
                RfidReader.Actions.Inventory.Stop();
            }
            catch (OperationFailureException ex)
            {
            }
            catch (InvalidUsageException ex)
            {
            }
            catch (Exception ex)
            {
                LogHelper.LogWrite("Start Rfid Read Error: " + ex.Message);
            }
        }

        private void Events_ReadNotify(object sender, Events.ReadEventArgs readEventArgs)
        {
            try
            {
                RfidReadEvent?.Invoke(readEventArgs.ReadEventData);
            }
            catch (Exception e)
            {
                LogHelper.LogWrite("Event Notify Error: " + e.Message);
            }
        }

        private void TagReadEvent(Events.ReadEventData eventData)
        {
            try
            {
                // Pulls at most 100 tags per call from the reader.
                var tagsRead = RfidReader.Actions.GetReadTags(100);
                if (tagsRead != null)
                {
                    foreach (var tag in tagsRead)
                    {
                        // Lookup is a linear scan on the trimmed EPC, so duplicates within one
                        // batch also merge into a single entry.
                        var t = tags.FirstOrDefault(x => x.EPC == tag.TagID.Trim());
                        if (t == null)
                        {
                            tags.Add(new TagModel
                            {
                                EPC = tag.TagID.Trim(),
                                RSSI = tag.PeakRSSI,
                                READER = ReaderName,
                                ANTENNA = tag.AntennaID,
                                COUNT = tag.TagSeenCount,
                                FirstSeen = DateTime.Now,
                                SeenTime = DateTime.Now,
                                STATION = Station
                            });
                        }
                        else
                        {
                            t.RSSI = tag.PeakRSSI;
                            t.READER = ReaderName;
                            t.ANTENNA = tag.AntennaID;
                            // COUNT adds each batch's seen count: a tag first read with
                            // TagSeenCount 2 and again with 3 shows COUNT 5, while RSSI and
                            // ANTENNA keep only the latest read.
                            t.COUNT += tag.TagSeenCount;
                            t.SeenTime = DateTime.Now;
                            t.STATION = Station;
                        }


                        // Raised once per tag inside the loop, each time with a new array of the
                        // whole list, so a batch of 3 tags raises TagRead 3 times.
                        TagRead?.Invoke(tags.ToArray());
                    }
                }
            }
            catch (OperationFailureException)
            {
            }
            catch (InvalidUsageException)
            {
            }
            catch (Exception ex)
            {
                LogHelper.LogWrite("Tag Read Error: " + ex.Message);
            }
        }


        private void Events_StatusNotify(object sender, Events.StatusEventArgs statusEventArgs)
        {
            try
            {
                try
                {
                    RfidStatusEvent?.Invoke(statusEventArgs.StatusEventData);
                }
                catch (Exception e)
                {
                }
            }
            catch (OperationFailureException)
            {
            }
            catch (InvalidUsageException)
            {
            }
            catch (Exception e)
            {
                LogHelper.LogWrite("Event Status Error: " + e.Message);
            }
        }

        private void StatusEvent(Events.StatusEventData eventData)
        {
            try
            {
                // Only inventory start and stop, the two buffer events and disconnection change
                // state; the other listed types are ignored.
                switch (eventData.StatusEventType)
                {
                    case Events.STATUS_EVENT_TYPE.INVENTORY_START_EVENT:
                        IsReading = true;
                        break;
                    case Events.STATUS_EVENT_TYPE.INVENTORY_STOP_EVENT:
                        IsReading = false;

                        break;
                    case Events.STATUS_EVENT_TYPE.BUFFER_FULL_WARNING_EVENT:
                        // Drains the reader's buffer directly; the null argument works because
                        // TagReadEvent never reads its parameter.
                        TagReadEvent(null);
                        break;
                    case Events.STATUS_EVENT_TYPE.BUFFER_FULL_EVENT:
                        TagReadEvent(null);
                        break;
                    case Events.STATUS_EVENT_TYPE.DISCONNECTION_EVENT:
                        // A reader-side disconnect reports through DisconnectStatus(true) but
                        // keeps the reader object and queues no reconnect.
                        IsConnected = false;
                        DisconnectStatus?.Invoke(true);
                        break;
                    case Events.STATUS_EVENT_TYPE.GPI_EVENT:
                        break;
                    case Events.STATUS_EVENT_TYPE.NXP_EAS_ALARM_EVENT:
                        break;
                    case Events.STATUS_EVENT_TYPE.READER_EXCEPTION_EVENT:
                        break;
                    case Events.STATUS_EVENT_TYPE.HANDHELD_TRIGGER_EVENT:
                        break;
                    case Events.STATUS_EVENT_TYPE.DEBUG_INFO_EVENT:
                        break;
                    case Events.STATUS_EVENT_TYPE.TEMPERATURE_ALARM_EVENT:
                        break;
                }
            }
            catch (OperationFailureException)
            {
            }
            catch (InvalidUsageException)
            {
            }
            catch (Exception e)
            {
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only IsConnected and IsReading call this; the other public properties change without
        /// notice.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Argument passed to the connect worker. Ip and Port are read only by the Connect branch.
        /// </summary>
        private class JsonConnect
        {
            public string Type { get; set; }
            public string Ip { get; set; }
            public uint Port { get; set; }
        }
    }
}
