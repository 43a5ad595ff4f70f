/*
 * Drives a loading screen that pairs an order's pallets with its vehicle through an RFID reader.
 * Serials are fetched on a background task, and the reader is configured from the first station
 * the server returns. Tag reads are filtered per antenna and handled one by one on the UI thread.
 * A pallet tag must match an unissued serial and keep being read past the antenna's hold value
 * before it can be picked. After the pick, only the vehicle's tags count toward enabling loading.
 * Loading posts the serial and reloads the list, while timers poll the reader and server and an
 * alarm thread sounds on invalid reads.
 */
using CalvoRo.Helpers;
using CalvoRo.Models;
using CalvoRo.Services;
using CalvoRo.ViewModels;
using JsonDataClass;
using JsonDataClass.Sync;
using JsonDataClass.V2;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace CalvoRo.Windows.GARMENIX
{
    /// <summary>
    /// Interaction logic for ScanningWindow.xaml
    /// </summary>
    public partial class ScanningWindow : Window
    {
        /// <summary>
        /// Serials from the last successful fetch; a failed fetch leaves the previous list in
        /// place.
        /// </summary>
        List<JsonSerial> Serials;
        /// <summary>
        /// Pallet currently matched by reads; it is what loading posts, and it is cleared whenever
        /// a read stops matching.
        /// </summary>
        JsonSerial PickedSerial;
        JsonVehicle Vehicle;
        JsonOrder Order;
        private readonly SettingsManager<UserSettings> _settingsManager;
        private UserSettings _userSettings;
        private ReaderModel readerModel;
        System.Timers.Timer rfidConnectionTimer;
        System.Timers.Timer serverConnectionTimer;
        System.Timers.Timer clearTimer;
        /// <summary>
        /// Lock held by the clear timer's callback so overlapping elapsed events run one at a time.
        /// </summary>
        private object isBusy = new object();
        /// <summary>
        /// Set once the operator confirms a pallet; while false, reads are matched against pallets,
        /// and while true, against the vehicle's tags.
        /// </summary>
        bool IsPicked = false;
        bool IsClosing = false;
        /// <summary>
        /// Read by the alarm thread; while true, the alarm plays over and over.
        /// </summary>
        bool IsInvalid = false;
        /// <summary>
        /// Repeat-read counter shared by the pallet and vehicle stages, compared with the antenna's
        /// HoldSec and reset on pick, mismatch and clear.
        /// </summary>
        int count = 0;
        /// <summary>
        /// Vehicle tags accepted so far; empty means no matching vehicle tag has been read since
        /// the last reset.
        /// </summary>
        List<string> VehicleEpc = new List<string>();
        /// <summary>
        /// Latest sound player made by the alarm loop, kept here so hiding the window can stop it.
        /// </summary>
        System.Media.SoundPlayer player;
        Thread alarmThread;
        ScanningViewModel _viewModel;

        public ScanningWindow(List<JsonSerial> serials, JsonOrder order)
        {
            InitializeComponent();
            // The view model is the data context, so the order list set in ClearData reaches the
            // view through it.
            _viewModel = new ScanningViewModel();
            DataContext = _viewModel;

            Order = order;

            Vehicle = order.Vehicle;
            truck_TextBlock.Text = Vehicle.VehicleNo;

            // Settings must be loaded before GetReader, which sends the saved Username to the
            // station lookup.
            _settingsManager = new SettingsManager<UserSettings>("UserSettings.json");

            _userSettings = _settingsManager.LoadSettings();

            // The reader connection is checked every 10 seconds; GetReader starts this timer only
            // when a reader was configured.
            rfidConnectionTimer = new System.Timers.Timer(10000);
            rfidConnectionTimer.Elapsed += RfidConnectionTimer_Elapsed;
            rfidConnectionTimer.AutoReset = true;

            clearTimer = new System.Timers.Timer(10000);
            clearTimer.Elapsed += ClearTimer_Elapsed;
            clearTimer.AutoReset = true;

            // The server is probed every second.
            serverConnectionTimer = new System.Timers.Timer(1000);
            serverConnectionTimer.Elapsed += ServerConnectionTimer_Elapsed;
            serverConnectionTimer.AutoReset = true;

            // ClearData resets the screen and loads the serials. Until its fetch returns, Serials
            // is null and pallet tags are passed over.
            ClearData();

            GetReader();

            // The alarm loop blocks while playing, so it runs on its own thread.
            alarmThread = new Thread(() => PlayAlarm(SoundPlayed));
            alarmThread.Start();

            serverConnectionTimer.Start();
        }

        /// <summary>
        /// Clears the stage in progress: after a pick it disables loading and greys the truck box,
        /// otherwise it drops the pallet match. System.Timers callbacks run on a pool thread, so
        /// the controls are changed through the dispatcher.
        /// </summary>
        private void ClearTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            lock (isBusy)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (IsPicked)
                    {
                        loadBtn.IsEnabled = false;
                        TruckBox.Background = Brushes.LightGray;
                        IsInvalid = false;
                    }
                    else
                    {
                        pallet_TextBlock.Text = "Not Detected";
                        PickedSerial = null;
                        pickBtn.IsEnabled = false;
                        PalletBox.Background = Brushes.LightGray;
                        IsInvalid = false;
                    }
                }));

            }
        }
        private void ServerConnectionTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            CheckForInternetConnection();
        }
        /// <summary>
        /// Stops the connection check first so it does not run against a reader being replaced,
        /// then builds a ReaderModel from the first reader and subscribes the window's handlers.
        /// </summary>
        private void GetReader()
        {
            rfidConnectionTimer.Stop();

            // Only the first station and the first reader on it are used. If the call fails,
            // returns no stations or a first station without readers, readerModel stays null.
            RfidStationResp resp = SyncService.GetRfidStations(_userSettings.Username);
            if (resp.Success && resp.Stations.Count > 0 && resp.Stations[0].ReaderList.Count > 0)
            {
                RFIDReadersConfig reader = resp.Stations.FirstOrDefault().ReaderList.FirstOrDefault();

                List<AntennaModel> antennas = new List<AntennaModel>();
                // Each antenna config becomes a model whose Rssi, TagCount and HoldSec later act
                // as per-read thresholds.
                foreach (AntConfig antenna in reader.Configs)
                {
                    antennas.Add(new AntennaModel
                    {
                        AntennaId = (ushort)antenna.AntNo,
                        Power = antenna.Power,
                        IsEnabled = antenna.Enable,
                        TagCount = antenna.SeenCount,
                        Rssi = (int)antenna.RSSI,
                        HoldSec = antenna.TagHoldSecond,
                    });
                }

                readerModel = new ReaderModel(reader.IPAddress)
                {
                    ReaderName = reader.Model,
                    AntennaList = antennas,
                    Station = resp.Stations.FirstOrDefault().StationName,
                };

                readerModel.TagRead += Reader_TagRead;
                readerModel.DisconnectStatus += ReaderModel_DisconnectStatus;
                readerModel.ConnectStatus += ReaderModel_ConnectStatus;

                rfidConnectionTimer.Start();
            }

        }
        private void RfidConnectionTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            CheckRfidConnection();
        }
        /// <summary>
        /// Tag batches are handed to a BackgroundWorker so the reader's event returns at once.
        /// </summary>
        private void Reader_TagRead(TagModel[] tags)
        {
            var backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += UpdateBackgroundWorker_DoWork;
            backgroundWorker.RunWorkerAsync(tags);
        }
        private void UpdateBackgroundWorker_DoWork(object? sender, DoWorkEventArgs workEventArgs)
        {
            var tags = workEventArgs.Argument as TagModel[];
            foreach (var tag in tags)
            {
                // Each tag goes through a synchronous Invoke, so the matching state (PickedSerial,
                // count, VehicleEpc, flags) is changed on the UI thread and tags are handled in
                // array order.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // Tags from an antenna missing from the list are dropped.
                    AntennaModel antenna = readerModel.AntennaList.FirstOrDefault(x => x.AntennaId == tag.ANTENNA);

                    if (antenna != null)
                    {
                        // A read counts when its RSSI and COUNT reach the antenna's thresholds;
                        // e.g. with Rssi -60 and TagCount 2, a tag at -55 seen twice passes, one
                        // at -65 does not.
                        if (tag.RSSI >= antenna.Rssi && tag.COUNT >= antenna.TagCount)
                        {
                            // EPCs starting with FFFF or FFAA are pallet tags; they are ignored
                            // once a pallet is picked.
                            if (tag.EPC.StartsWith("FFFF") || tag.EPC.StartsWith("FFAA"))
                            {
                                if (!IsPicked && Serials != null)
                                {
                                    // Finds the first unissued serial owning this EPC, as its
                                    // EpcNo or as a child; a pallet already loaded finds no match
                                    // and is shown as invalid.
                                    var serial = Serials.FirstOrDefault(i => !i.IsIssued && (i.ChildEpcs.Contains(tag.EPC) || i.EpcNo == tag.EPC));
                                    if (serial != null)
                                    {
                                        // A first match only marks the pallet; pickBtn is enabled
                                        // after repeated reads of the same serial. Example: with
                                        // HoldSec 3 and count at 0, reads two to five raise count
                                        // to 4, so the fifth read enables pickBtn.
                                        if (PickedSerial == null)
                                        {
                                            pallet_TextBlock.Text = serial.SerialNo;
                                            PickedSerial = serial;
                                            PalletBox.Background = Brushes.LimeGreen;
                                            IsInvalid = false;
                                        }
                                        else if (PickedSerial.SerialNo == serial.SerialNo)
                                        {
                                            count++;
                                            if (count > antenna.HoldSec)
                                            {
                                                pickBtn.IsEnabled = true;
                                            }
                                        }
                                        else
                                        {
                                            // A different serial takes over and the hold count
                                            // starts again.
                                            pallet_TextBlock.Text = serial.SerialNo;
                                            PalletBox.Background = Brushes.LimeGreen;
                                            PickedSerial = serial;
                                            pickBtn.IsEnabled = false;
                                            IsInvalid = false;
                                            count = 0;
                                        }
                                    }
                                    else
                                    {
                                        // A pallet tag matching no pending serial sets IsInvalid,
                                        // which starts the alarm.
                                        count = 0;
                                        PickedSerial = null;
                                        pickBtn.IsEnabled = false;
                                        PalletBox.Background = Brushes.Red;
                                        pallet_TextBlock.Text = "Invalid";
                                        IsInvalid = true;
                                    }
                                }
                            }
                            else
                            {

                                // Other tags are used only after a pick and only if they start
                                // with 2018; this vehicle stage mirrors the pallet stage.
                                if (tag.EPC.StartsWith("2018") && IsPicked)
                                {
                                    // The tag must be one of the order vehicle's EPCs. The first
                                    // match adopts the vehicle's whole EPC list, so later reads of
                                    // any of its tags add to the hold count.
                                    if (Vehicle.VehicleEpc.Any(x => x.Equals(tag.EPC)))
                                    {
                                        if (!VehicleEpc.Any())
                                        {
                                            VehicleEpc = Vehicle.VehicleEpc;
                                            TruckBox.Background = Brushes.LimeGreen;
                                            IsInvalid = false;
                                        }
                                        else if (VehicleEpc.Any(x => x.Equals(tag.EPC)))
                                        {
                                            count++;
                                            if (count > antenna.HoldSec)
                                            {
                                                loadBtn.IsEnabled = true;
                                            }
                                        }
                                        else
                                        {
                                            VehicleEpc = Vehicle.VehicleEpc;
                                            TruckBox.Background = Brushes.LimeGreen;
                                            loadBtn.IsEnabled = false;
                                            IsInvalid = false;
                                            count = 0;
                                        }

                                    }
                                    else
                                    {
                                        // A 2018 tag of another vehicle clears the match, disables
                                        // loading and raises the alarm.
                                        count = 0;
                                        VehicleEpc = new List<string>();
                                        loadBtn.IsEnabled = false;
                                        TruckBox.Background = Brushes.Red;
                                        IsInvalid = true;
                                    }
                                }
                            }

                        }
                    }

                }));
            }
        }
        /// <summary>
        /// Reader status changes are marshalled to the UI thread through the dispatcher before the
        /// indicator is touched.
        /// </summary>
        private void ReaderModel_DisconnectStatus(bool success)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RfidStatusBorder.Background = Brushes.Red;
                readerStatus_Btn.Content = "Disconnected";
            }));
        }
        private void ReaderModel_ConnectStatus(string model)
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                RfidStatusBorder.Background = Brushes.LimeGreen;
                readerStatus_Btn.Content = "Connected";
            }));
        }
        /// <summary>
        /// When the reader reports it is not connected, that reader is dropped. A fresh ReaderModel
        /// with the same address, name, antennas and station is built and given the same handlers,
        /// so the next tick checks the new instance.
        /// </summary>
        private void CheckRfidConnection()
        {
            lock (readerModel)
            {
                if (!readerModel.IsConnected)
                {
                    readerModel.ForceDisconnect();
                    // Re-initialize a new ReaderModel instance
                    var existingReaderModel = readerModel;

                    readerModel = new ReaderModel(existingReaderModel.IPAddress)
                    {
                        ReaderName = existingReaderModel.ReaderName,
                        AntennaList = existingReaderModel.AntennaList,
                        Station = existingReaderModel.Station
                    };

                    readerModel.TagRead += Reader_TagRead;
                    readerModel.DisconnectStatus += ReaderModel_DisconnectStatus;
                    readerModel.ConnectStatus += ReaderModel_ConnectStatus;
                }
            }
        }
        /// <summary>
        /// Probes the server with a request to its root URL built from settings; port 443 selects
        /// https and any other port http. The timeout defaults to 10 seconds.
        /// </summary>
        private bool CheckForInternetConnection(int timeoutMs = 10000)
        {
            try
            {
                var uriBuilder = new UriBuilder
                {
                    Host = _userSettings.ServerHost,
                    Port = _userSettings.ServerPort,
                    Scheme = _userSettings.ServerPort == 443 ? "https" : "http",
                };

                var url = uriBuilder.ToString();
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.KeepAlive = false;
                request.Timeout = timeoutMs;
                // Only a response that succeeds turns the indicator green; a failure turns it
                // red.
                using (var response = (HttpWebResponse)request.GetResponse())
                    
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ServerStatusBorder.Background = Brushes.LimeGreen;
                        server_TextBlock.Text = "Connected";
                    }));
                    
                return true;
            }
            catch (Exception ex)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    ServerStatusBorder.Background = Brushes.Red;
                    server_TextBlock.Text = "Disconnected";
                }));
                return false;
            }
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
        /// <summary>
        /// Detaches the old reader's tag handler and disconnects it before GetReader builds a new
        /// one; with no reader, both steps are skipped.
        /// </summary>
        public void RestartService()
        {
            readerModel?.TagRead -= Reader_TagRead;
            readerModel?.ForceDisconnect();
            GetReader();
        }
        /// <summary>
        /// The first toggle confirms the pick, enables Clear and zeroes count so the vehicle hold
        /// starts fresh. Once picked, a click re-checks the toggle, so it stays on until ClearData
        /// unchecks it.
        /// </summary>
        private void pick_Button_Click(object sender, RoutedEventArgs e)
        {
            if (!IsPicked)
            {
                IsPicked = (sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.Value;

                clearBtn.IsEnabled = true;

                count = 0;
            }
            else
            {
                pickBtn.IsChecked = true;
            }

        }
        /// <summary>
        /// Posts the picked serial with reading stopped and loadBtn disabled, so no read can
        /// re-enable loading during the post. On success, ClearData resets and refetches. Reading
        /// resumes in both outcomes, and because ClearData is not awaited, it may resume before the
        /// refetch ends.
        /// </summary>
        private async void place_Button_Click(object sender, RoutedEventArgs e)
        {
            JsonPostingResponse resp = new JsonPostingResponse();
            loadBtn.IsEnabled = false;

            readerModel.StopRfidReading();

            SpinnerWindow spinnerWindow = new SpinnerWindow("Posting data...");
            spinnerWindow.Show();

            await Task.Run(() =>
            {
                resp = SyncService.UpdateDeliveryOrders(PickedSerial);
            });

            spinnerWindow.Close();
            if (resp.Success)
            {
                AlertHelper.ShowSuccess(resp.Message);
                ClearData();          
            }
            else
            {
                AlertHelper.ShowAlert(resp.Message);
            }

            readerModel.StartRfidReading();
        }
        /// <summary>
        /// Reading is stopped around ClearData's reset and restarts without waiting for the
        /// refetch, since ClearData is not awaited.
        /// </summary>
        private void clear_Button_Click(object sender, RoutedEventArgs e)
        {
            readerModel?.StopRfidReading();
            ClearData();
            readerModel?.StartRfidReading();
        }
        private void cancel_Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        private void readerStatus_Btn_Click(object sender, RoutedEventArgs e)
        {
            // Without a reader there are no antennas to set.
            if (readerModel == null)
                return;
            // The dialog edits the reader's antenna list; its TransmitData replaces the list only
            // when ApplyGroup is false, with reading stopped during the swap.
            AntennaSettingsWindow antennaSettingsWindow = new AntennaSettingsWindow(readerModel.AntennaList, readerModel.ReaderName);
            antennaSettingsWindow.ShowDialog();
            if (!antennaSettingsWindow.ApplyGroup)
            {
                readerModel.StopRfidReading();
                readerModel.AntennaList = antennaSettingsWindow.TransmitData;
                readerModel.StartRfidReading();
            }
        }
        /// <summary>
        /// Hiding the window shuts the screen down. IsClosing ends the alarm loop at its next
        /// check, the timers and sound stop, and the alarm thread is interrupted out of a blocking
        /// wait. Exceptions from the interrupt are ignored.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            bool visible = (bool)e.NewValue;

            if (visible == false)
            {
                IsClosing = true;
                rfidConnectionTimer.Stop();
                serverConnectionTimer.Stop();
                player.Stop();
                try
                {
                    alarmThread.Interrupt();
                }
                catch (Exception ex)
                { }


                if (readerModel?.IsConnected == true)
                {
                    readerModel.ForceDisconnect();
                }
            }
        }
        /// <summary>
        /// Runs on alarmThread until IsClosing is set. Each pass loads the embedded resource named
        /// after the assembly plus ".Sounds.alarm.wav" and keeps the player in the field. It plays
        /// the sound to the end while IsInvalid is set, then calls doneCallback. Any exception, an
        /// interrupt included, is swallowed and the loop goes on.
        /// </summary>
        private async void PlayAlarm(EventHandler doneCallback = null)
        {
            while (true)
            {
                try
                {
                    if (IsClosing)
                    {
                        break;
                    }
                    var assembly = Assembly.GetExecutingAssembly();
                    string fileName = "alarm.wav";
                    using var stream = assembly.GetManifestResourceStream($@"{assembly.GetName().Name}.Sounds.{fileName}");

                    using (var player = this.player = new System.Media.SoundPlayer(stream))
                    {
                        if (IsInvalid)
                        {
                            player.PlaySync();
                        }

                        if (doneCallback != null)
                        {
                            doneCallback(this, new EventArgs());
                        }
                    }
                   
                }
                catch (Exception ex)
                { 
                }
            }
        
            
        }

        private void SoundPlayed(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Resets both stages and every flag, then fetches the serials of the order's OrderIds on a
        /// background task behind a spinner. On failure nothing more changes. On success the counts
        /// are shown; e.g. 10 serials with 4 issued give Total: 10, Pending: 6, Loaded: 4.
        /// </summary>
        public async void ClearData()
        {
            JsonSerialResponse resp = new JsonSerialResponse();
            count = 0;
            IsPicked = false;
            IsInvalid = false;
            pickBtn.IsEnabled = false;
            loadBtn.IsEnabled = false;
            pickBtn.IsChecked = false;
            clearBtn.IsEnabled = false;
            pallet_TextBlock.Text = "Not Detected";
            VehicleEpc = new List<string>();
            PalletBox.Background = Brushes.LightGray;
            TruckBox.Background = Brushes.LightGray;
            PickedSerial = null;

            SpinnerWindow spinnerWindow = new SpinnerWindow("Fetching data...");
            spinnerWindow.Show();

            await Task.Run(() =>
            {
                resp = SyncService.GetDeliveryOrderSerials(Order.OrderIds);
            });

            spinnerWindow.Close();

            if (resp.Success)
            {
                // No pending serials means the vehicle is fully loaded: the operator is told and
                // the screen navigates back.
                if (resp.SerialNos.Where(x => !x.IsIssued).Count() == 0)
                {
                    AlertHelper.ShowAlert("All pallets loaded for the selected vehicle, press ok to return back to order page");
                    Close();
                }
                Serials = resp.SerialNos;
                total_TextBlock.Text = "Total: " + resp.SerialNos.Count.ToString();
                pending_TextBlock.Text = "Pending: " + resp.SerialNos.Where(x => !x.IsIssued).Count().ToString();
                loaded_TextBlock.Text = "Loaded: " + resp.SerialNos.Where(x => x.IsIssued).Count().ToString();
                delivery_TextBlock.Text = "Delivery Orders: " + resp.Orders.Where(o => !o.IsIssued).Count().ToString();

                // The order list shows only the numbers of unissued orders.
                _viewModel.Orders = new System.Collections.ObjectModel.ObservableCollection<string>(resp.Orders.Where(o => !o.IsIssued).Select(s => s.OrderNo));

            }

        }
        /// <summary>
        /// Hides Window.Close with new, so calls through a ScanningWindow reference, such as the
        /// Cancel button, disconnect the reader and navigate back instead of closing. Calls through
        /// a Window reference still reach the base Close.
        /// </summary>
        public new void Close()
        {
            if (readerModel?.IsConnected == true)
            {
                readerModel.ForceDisconnect();
            }
            NavigationService.NavigateBack();
        }
    }
}
