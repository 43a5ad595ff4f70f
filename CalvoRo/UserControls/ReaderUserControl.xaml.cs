/*
 * The control fetches RFID stations from the sync service, builds reader models with their antenna
 * settings, and wires each reader's tag, connect and disconnect events back to itself. Tag reads
 * are filtered per antenna on the UI thread and merged into the view model's tag list, where a tag
 * becomes postable once it meets the RSSI, count and hold-time thresholds. A one-second timer
 * snapshots postable tags and uploads them one batch at a time through background workers,
 * queueing snapshots that arrive while a batch is in flight. A ten-second timer replaces readers
 * that are not connected, and a five-minute timer clears the list and log.
 */
using CalvoRo.Helpers;
using CalvoRo.Models;
using CalvoRo.Services;
using CalvoRo.ViewModels;
using CalvoRo.Windows;
using JsonDataClass;
using JsonDataClass.Sync;
using MongoDB.Bson;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Timer = System.Timers.Timer;
using System.Reflection.Metadata;
using System.Collections.Generic;

namespace CalvoRo.UserControls
{
    public partial class ReaderUserControl : UserControl
    {
        /// <summary>
        /// Set as the DataContext. Its TagList also serves as the lock that the post, clear and
        /// upload code share.
        /// </summary>
        readonly ReaderUserControlViewModel _viewModel;

        SettingsManager<RfidSettings>? _rfidSettingsManager;
        /// <summary>
        /// Holds the API route and key used for uploads and the reachability check. LoadSettings
        /// replaces it before each upload and tag update.
        /// </summary>
        RfidSettings _rfidSettings;
        SettingsManager<ReaderSettings>? _readerSettingsManager;
        ReaderSettings _readerSettings;
        SettingsManager<UserSettings>? _userSettingsManager;
        /// <summary>
        /// Supplies the store code, token and server host and port, and is reloaded together with
        /// the RFID settings.
        /// </summary>
        UserSettings _userSettings;
        /// <summary>
        /// Snapshots taken while an upload is in flight wait here. Both enqueue and dequeue happen
        /// under the TagList lock.
        /// </summary>
        Queue<List<TagModel>> PostQueue;
        /// <summary>
        /// The batch currently being uploaded. An empty list means no upload is running, which is
        /// the test the post timer makes before starting one.
        /// </summary>
        List<TagModel> LastQueue;
        /// <summary>
        /// Elapsed handlers of System.Timers run on pool threads and can overlap, so this lock
        /// keeps two reconnection passes from editing the reader lists at once.
        /// </summary>
        object isBusy = new object();

        Timer postTimer;
        Timer connectionTimer;
        Timer clearTimer;
        /// <summary>
        /// Counts successful disconnect reports since the last RestartService. When it equals
        /// totalConnected, the stations are reloaded.
        /// </summary>
        int disconnectCount;
        int totalConnected;

        public ReaderUserControl()
        {
            InitializeComponent();
            DataContext = _viewModel = new();
            // The post and clear timers start right away. The connection timer starts only after
            // the stations are built at the end of the constructor.
            postTimer = new Timer(1000);
            postTimer.Elapsed += PostTimer_Elapsed;
            postTimer.AutoReset = true;
            postTimer.Start();

            connectionTimer = new Timer(10000);
            connectionTimer.Elapsed += ConnectionTimer_Elapsed;
            connectionTimer.AutoReset = true;

            clearTimer = new Timer(5 * 60000);
            clearTimer.Elapsed += ClearTimer_Elapsed;
            clearTimer.AutoReset = true;
            clearTimer.Start();

            PostQueue = new Queue<List<TagModel>>();
            LastQueue = new List<TagModel>();
            // GetReaders reads the host, port and token from _userSettings, so the settings have
            // to be loaded first.
            LoadSettings();
            GetReaders();
            connectionTimer.Start();
        }

        private void ConnectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            CheckRfidConnection();
        }

        private void ClearTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Taking the TagList lock keeps a clear from landing between a snapshot and its
            // queueing, or during the chaining of the next batch.
            lock (_viewModel.TagList)
            {
                Dispatcher.Invoke(() =>
                {
                    ClearLog();
                });
            }
        }

        private void PostTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // A worker is created on each tick but runs only when the snapshot is non-empty and no
            // upload is in flight.
            lock (_viewModel.TagList)
            {
                BackgroundWorker bgw = new BackgroundWorker();
                bgw.DoWork += UploadBackgroundWorker_DoWork;
                // This takes a snapshot of tags that passed the antenna filters and are not yet
                // posted. A tag stays postable until a successful post clears the flag, so it can
                // appear in more than one snapshot. It is taken on the UI thread, which adds the
                // tags, so the list is not changed while it is read.
                var postList = Dispatcher.Invoke(() => _viewModel.TagList.Where(x => x.IsPostable).ToList());
                if (postList != null && postList.Count > 0)
                {
                    // Example: tick one finds three postable tags and starts an upload. Tick two
                    // comes while that upload runs, sees the same three plus one new tag, and
                    // queues all four. After the three are posted, the chained batch filters the
                    // queued four down to the one new tag.
                    if (LastQueue.Count == 0)
                    {
                        LastQueue = postList;
                        bgw.RunWorkerAsync(LastQueue);
                    }
                    else
                    {
                        PostQueue.Enqueue(postList.Where(x => x.IsPostable).ToList());
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a pool thread. It posts one batch, marks the posted tags, and then starts the
        /// next queued batch, so at most one upload chain runs at a time.
        /// </summary>
        private void UploadBackgroundWorker_DoWork(object? sender, DoWorkEventArgs e)
        {
            var tags = e.Argument as List<TagModel>;
            // Settings are reread here, so a changed API route or key takes effect on the next
            // batch.
            LoadSettings();

            // Only the API host and port are probed, with a ten-second timeout, before the post is
            // tried.
            if (CheckForInternetConnection(10000, true))
            {
                var resp = SyncService.PostRfidRaw(_rfidSettings.ApiRoute, _rfidSettings.ApiKey, _userSettings.StoreCode, tags);
                if (resp.Success)
                {
                    e.Result = true;
                    foreach (var tag in tags)
                    {
                        Log("Data Posted: " + tag.EPC);
                        // The tag is looked up by EPC in the live list rather than marked through
                        // the batch object. If the list was cleared and the tag read again, the
                        // new entry is the one marked.
                        var oldTag = Dispatcher.Invoke(() => _viewModel.TagList.FirstOrDefault(x => x.EPC == tag.EPC));
                        if (oldTag != null)
                        {
                            // PostedDate is the start point for the hold-time check in
                            // UpdateBackgroundWorker_DoWork.
                            oldTag.PostedDate = DateTime.Now;
                            oldTag.IsPostable = false;
                        }
                    }
                }
                else
                {
                    // The service's message goes to LogHelper, and the on-screen log shows only a
                    // short error.
                    LogHelper.LogWrite(resp.Message);
                    LogError("Posting Failed!");
                }
                // The in-flight batch is cleared whether the post succeeded or failed. This lets
                // the next timer tick start a fresh upload. Failed tags keep IsPostable and are
                // picked up again. This takes the timer's lock, so a tick cannot start a second
                // upload between the clear and the chained batch.
                lock (_viewModel.TagList)
                {
                    LastQueue.Clear();
                    if (PostQueue.Count > 0)
                    {
                        // A queued snapshot can hold tags posted since it was taken, so it is
                        // filtered again. An empty one is not started, as an empty LastQueue
                        // means that no upload is in flight.
                        LastQueue = PostQueue.Dequeue().Where(x => x.IsPostable).ToList();
                        if (LastQueue.Count > 0)
                        {
                            BackgroundWorker bgw = new BackgroundWorker();
                            bgw.DoWork += UploadBackgroundWorker_DoWork;
                            bgw.RunWorkerAsync(LastQueue);
                        }
                    }
                }
            }
            else
            {
                // Without a connection the batch is dropped and the queue is left as it is. The
                // next tick starts a fresh upload from the current postable tags, and the queued
                // snapshots are chained after a later upload.
                LastQueue.Clear();
                LogError("No Connection!");
            }
        }

        /// <summary>
        /// Touches UI panels and the station collection, so it is called from the constructor or
        /// through the dispatcher. Stations whose name is already listed are skipped, so a repeated
        /// call adds only new stations.
        /// </summary>
        private void GetReaders()
        {
            noReadersPanel.Visibility = Visibility.Collapsed;
            readersPanel.Visibility = Visibility.Visible;

            if (CheckForInternetConnection(10000, false))
            {
                var resp = SyncService.GetRfidStations(_userSettings.Token);
                // A failed response or an empty station list shows the no-readers panel. An
                // unreachable server leaves the readers panel visible and only logs an error.
                if (resp.Success && resp.Stations.Count > 0)
                {
                    noReadersPanel.Visibility = Visibility.Collapsed;
                    readersPanel.Visibility = Visibility.Visible;
                    foreach (var station in resp.Stations)
                    {
                        if (_viewModel.StationList.FirstOrDefault(x => x.StationName == station.StationName) == null)
                        {
                            var _station = new RfidStationModel()
                            {
                                StationName = station.StationName,
                                Description = station.Description,
                                IsActive = true,
                            };

                            //RFID
                            foreach (var readerConfig in station.ReaderList)
                            {
                                List<AntennaModel> antennaList = [];
                                foreach (AntConfig antenna in readerConfig.Configs)
                                {
                                    // The station config's seen count, RSSI and hold seconds
                                    // become this antenna's thresholds for marking tags postable.
                                    // RSSI is cast to int, which drops any fraction.
                                    antennaList.Add(new AntennaModel()
                                    {
                                        AntennaId = (ushort)antenna.AntNo,
                                        Power = antenna.Power,
                                        IsEnabled = antenna.Enable,
                                        TagCount = antenna.SeenCount,
                                        Rssi = (int)antenna.RSSI,
                                        HoldSec = antenna.TagHoldSecond
                                    });
                                }

                                var reader = new ReaderModel(readerConfig.IPAddress)
                                {
                                    ReaderName = readerConfig.Model,
                                    AntennaList = antennaList,
                                    Station = station.StationName
                                };
                                // Handlers are attached before the reader is added, so its first
                                // events reach this control.
                                reader.TagRead += Reader_TagRead;
                                reader.DisconnectStatus += ReaderModel_DisconnectStatus;
                                reader.ConnectStatus += ReaderModel_ConnectStatus;
                                _station.ReaderList.Add(reader);
                            }
                            _viewModel.StationList.Add(_station);
                        }
                    }
                }
                else
                {
                    noReadersPanel.Visibility = Visibility.Visible;
                    readersPanel.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                LogError("No Connection!");
            }
        }

        /// <summary>
        /// Called by readers after a disconnect attempt. Only successful ones count. Example:
        /// RestartService sees three connected readers, so the third successful report clears the
        /// stations and calls GetReaders, and the count is reset to zero.
        /// </summary>
        private void ReaderModel_DisconnectStatus(bool success)
        {
            if (success)
            {
                disconnectCount++;
                if (disconnectCount == totalConnected)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _viewModel.StationList.Clear();
                        GetReaders();
                        disconnectCount = 0;
                    }));
                }
            }
        }

        /// <summary>
        /// The reader is found by ReaderName equal to the reported model among the connected
        /// readers, since names repeat across stations and the reporting reader has already marked
        /// itself connected. The tree is refreshed so the new connection state shows.
        /// </summary>
        private void ReaderModel_ConnectStatus(string model)
        {
            if (!string.IsNullOrEmpty(model))
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var reader = _viewModel.StationList.SelectMany(x => x.ReaderList).FirstOrDefault(r => r.ReaderName == model && r.IsConnected);
                    if (reader != null)
                    {
                        reader.IsConnected = true;
                        var station = _viewModel.StationList.FirstOrDefault(x => x.StationName == reader.Station);
                        if (station != null)
                        {
                            // Refresh is only run when the reader's station is found in
                            // StationList.
                            ReaderTreeView.Items.Refresh();
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Each read batch goes to its own worker, so the reader's event returns at once. The
        /// worker then marshals each tag to the UI thread one at a time.
        /// </summary>
        private void Reader_TagRead(TagModel[] tags)
        {
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.DoWork += UpdateBackgroundWorker_DoWork;
            bgw.RunWorkerAsync(tags);
        }

        private void UpdateBackgroundWorker_DoWork(object? sender, DoWorkEventArgs workEventArgs)
        {
            // Settings are reloaded for every read batch, once per batch and not once per tag.
            LoadSettings();
            var tagList = workEventArgs.Argument as TagModel[];
            foreach (var tag in tagList)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    // The tag's reader is looked up by name and station, and its antenna by number.
                    // Only reads from a known reader and antenna are filtered and listed.
                    var readerAnt = _viewModel.StationList.SelectMany(x => x.ReaderList).FirstOrDefault(x => x.ReaderName == tag.READER && x.Station == tag.STATION)?.AntennaList.FirstOrDefault(x => x.AntennaId == tag.ANTENNA);
                    if (readerAnt != null)
                    {
                        var append = true;
                        // An empty pattern lets every EPC through. With an asterisk, all asterisks
                        // are removed: "*ABC" keeps EPCs that end in ABC, and "E200*" keeps those
                        // that start with E200. A pattern such as "E2*00" starts with no asterisk,
                        // so it is treated as the prefix "E200". Without an asterisk, only an
                        // exact match passes.
                        if (!string.IsNullOrEmpty(readerAnt.EpcPattern))
                        {
                            if (readerAnt.EpcPattern.Contains('*'))
                            {
                                if (readerAnt.EpcPattern[0] == '*')
                                {
                                    append = tag.EPC.EndsWith(readerAnt.EpcPattern.Replace("*", string.Empty));
                                }
                                else
                                {
                                    append = tag.EPC.StartsWith(readerAnt.EpcPattern.Replace("*", string.Empty));
                                }
                            }
                            else
                            {
                                append = tag.EPC.Equals(readerAnt.EpcPattern);
                            }
                        }

                        if (append)
                        {
                            // Tags are keyed by EPC. A first read is listed in any case, but it is
                            // postable only if that single read meets both the RSSI and the count
                            // thresholds.
                            var oldTag = _viewModel.TagList.FirstOrDefault(x => x.EPC == tag.EPC);
                            if (oldTag == null)
                            {
                                if (tag.RSSI >= readerAnt.Rssi && tag.COUNT >= readerAnt.TagCount)
                                {
                                    tag.IsPostable = true;
                                }
                                _viewModel.TagList.Add(tag);
                            }
                            else
                            {
                                oldTag.RSSI = tag.RSSI;
                                // RSSI takes the latest value while COUNT adds up across reads.
                                // Example: with TagCount 5 and reads of 2 each, COUNT goes 2, 4,
                                // 6, and the tag becomes postable on the third read if that read's
                                // RSSI is high enough.
                                oldTag.COUNT += tag.COUNT;
                                oldTag.READER = tag.READER;
                                oldTag.SeenTime = tag.SeenTime;
                                // A tag never posted needs only the thresholds. This includes one
                                // that passed them earlier but whose upload failed.
                                if (!oldTag.PostedDate.HasValue)
                                {
                                    if (oldTag.RSSI >= readerAnt.Rssi && oldTag.COUNT >= readerAnt.TagCount)
                                    {
                                        oldTag.IsPostable = true;
                                    }
                                }
                                else
                                {
                                    if (oldTag.RSSI >= readerAnt.Rssi && oldTag.COUNT >= readerAnt.TagCount)
                                    {
                                        // A posted tag must also be seen HoldSec seconds after its
                                        // post. Example: HoldSec 30 and a post at 10:00:00. A read
                                        // at 10:00:20 gives a diff of 20 and leaves the tag
                                        // unpostable, while a read at 10:00:31 makes it postable
                                        // again.
                                        var diff = oldTag.SeenTime.Subtract(oldTag.PostedDate.Value).TotalSeconds;
                                        if (diff >= readerAnt.HoldSec)
                                        {
                                            oldTag.IsPostable = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Opens the antenna dialog for the reader in the clicked row. With ApplyGroup set, the
        /// dialog's list is given to every reader in the same station. All of them are stopped
        /// before any change and restarted only after all are updated. Otherwise only the selected
        /// reader is stopped, updated and restarted.
        /// </summary>
        private void antennaMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                var selectedReader = menuItem.DataContext as ReaderModel;
                if (selectedReader != null)
                {
                    AntennaSettingsWindow antennaSettingsWindow = new AntennaSettingsWindow(selectedReader.AntennaList, selectedReader.ReaderName);
                    antennaSettingsWindow.ShowDialog();
                    if (antennaSettingsWindow.ApplyGroup)
                    {
                        var station = _viewModel.StationList.FirstOrDefault(x => x.StationName == selectedReader.Station);
                        if (station != null)
                        {
                            foreach (var reader in station.ReaderList)
                            {
                                reader.StopRfidReading();
                            }

                            foreach (var reader in station.ReaderList)
                            {
                                reader.AntennaList = antennaSettingsWindow.TransmitData;
                            }

                            foreach (var reader in station.ReaderList)
                            {
                                reader.StartRfidReading();
                            }
                        }
                    }
                    else
                    {
                        selectedReader.StopRfidReading();
                        selectedReader.AntennaList = antennaSettingsWindow.TransmitData;
                        selectedReader.StartRfidReading();
                    }

                    // The list and log are cleared after the change, so the reads shown afterwards
                    // come under the new antenna settings.
                    ClearLog();
                }
            }
        }

        private void readerMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (sender is MenuItem menuItem)
            {
                var selectedReader = menuItem.DataContext as ReaderModel;
                if (selectedReader != null)
                {
                    var window = new ReaderSettingsWindow(selectedReader);
                    window.ShowDialog();
                    selectedReader = window.rfidReader;
                }
            }
        }

        /// <summary>
        /// New managers read both JSON files on every call. Callers include the constructor and
        /// both workers, so these fields are replaced from pool threads too.
        /// </summary>
        private void LoadSettings()
        {
            _rfidSettingsManager = new SettingsManager<RfidSettings>("RfidSettings.json");
            _rfidSettings = _rfidSettingsManager.LoadSettings();
            _userSettingsManager = new SettingsManager<UserSettings>("UserSettings.json");
            _userSettings = _userSettingsManager.LoadSettings();
        }

        /// <summary>
        /// Tests the current machines connection to the internet and possibly a certain server
        /// </summary>
        /// <param name="timeoutMs">the amount of time in milliseconds to wait for a connection</param>
        /// <param name="isRfid">true to check if server is accessible</param>
        /// <returns></returns>
        private bool CheckForInternetConnection(int timeoutMs = 10000, bool isRfid = false)
        {
            try
            {
                UriBuilder uBuilder = null;
                if (isRfid)
                {
                    var url = new Uri(_rfidSettings.ApiRoute);
                    uBuilder = new UriBuilder
                    {
                        Host = url.Host,
                        Port = url.Port,
                        Scheme = url.Port == 443 ? "https" : "http"
                    };
                }
                else
                {
                    uBuilder = new UriBuilder
                    {
                        Host = _userSettings.ServerHost,
                        Port = _userSettings.ServerPort,
                        Scheme = _userSettings.ServerPort == 443 ? "https" : "http"
                    };
                }

                var request = (HttpWebRequest)WebRequest.Create(uBuilder.ToString());
                request.KeepAlive = false;
                request.Timeout = timeoutMs;
                // GetResponse throws for timeouts, refused connections and HTTP error statuses, so
                // the method returns true only when the root answers with a non-error status. A
                // bad URI also ends in the catch and returns false.
                using var response = (HttpWebResponse)request.GetResponse();
                return true;
                    
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Readers are reconnected by replacement. Each reader not connected is removed, and a new
        /// model with the same IP, name, antennas and station takes its place, with the same three
        /// handlers attached.
        /// </summary>
        private void CheckRfidConnection()
        {
            lock (isBusy)
            {
                try
                {
                    var cnt = _viewModel.StationList.SelectMany(x => x.ReaderList).Where(r => !r.IsConnected).Count();
                    if (cnt > 0)
                    {
                        var disconnectedDev = _viewModel.StationList.SelectMany(x => x.ReaderList).Where(r => !r.IsConnected);
                        // The query is copied to a list first because the loop edits and reassigns
                        // the ReaderList it reads from.
                        foreach (var device in disconnectedDev.ToList())
                        {
                            var station = _viewModel.StationList.FirstOrDefault(x => x.StationName == device.Station);
                            if (station != null)
                            {
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    station.ReaderList.Remove(device);

                                    var reader = new ReaderModel(device.IPAddress)
                                    {
                                        ReaderName = device.ReaderName,
                                        AntennaList = device.AntennaList,
                                        Station = device.Station
                                    };
                                    reader.TagRead += Reader_TagRead;
                                    reader.DisconnectStatus += ReaderModel_DisconnectStatus;
                                    reader.ConnectStatus += ReaderModel_ConnectStatus;
                                    station.ReaderList.Add(reader);
                                    // Readers are kept sorted by ReaderName parsed as an int. A
                                    // non-numeric name throws, and Dispatcher.Invoke passes the
                                    // exception out to the empty catch, which skips the rest of
                                    // this pass.
                                    station.ReaderList = station.ReaderList.OrderBy(x => int.Parse(x.ReaderName)).ToList();
                                });
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public void Close()
        {
            // The timers are stopped first, so the connection timer does not rebuild the readers
            // disconnected here.
            postTimer.Stop();
            connectionTimer.Stop();
            clearTimer.Stop();
            // A copy is iterated because a disconnect report can lead ReaderModel_DisconnectStatus
            // to clear and rebuild StationList.
            List<ReaderModel> readers = [.. _viewModel.StationList.SelectMany(x => x.ReaderList)];
            foreach (var reader in readers)
            {
                if (reader.IsConnected)
                {
                    reader.ForceDisconnect();
                }
            }
        }

        /// <summary>
        /// Choosing a station shows that station's tags, and choosing a reader shows tags with its
        /// name and station. Any other selection keeps the previous filter.
        /// </summary>
        private void ReaderTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (sender is TreeView treeView)
            {
                var station = treeView.SelectedItem as RfidStationModel;
                if (station != null)
                {
                    _viewModel.View.Filter = o => (o as TagModel).STATION == station.StationName;
                }
                else
                {
                    var reader = treeView.SelectedItem as ReaderModel;
                    if (reader != null)
                    {
                        _viewModel.View.Filter = o => (o as TagModel).READER == reader.ReaderName && (o as TagModel).STATION == reader.Station;
                    }
                }
            }
        }

        private void clearBtn_Click(object sender, RoutedEventArgs e)
        {
            ClearLog();
        }

        /// <summary>
        /// Runs on the UI thread. Clearing TagList also drops each tag's PostedDate, so a tag read
        /// again after a clear is treated as new and can post again without waiting for the hold
        /// time.
        /// </summary>
        private void ClearLog()
        {
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _viewModel.TagList.Clear();
                logViewer.Clear();
            }));
        }

        /// <summary>
        /// Readers are disconnected here, and the reload happens later in
        /// ReaderModel_DisconnectStatus once every reader counted here has reported. If nothing is
        /// connected, or no stations exist, the stations are reloaded at once.
        /// </summary>
        public void RestartService()
        {
            ClearLog();
            if (_viewModel.StationList.Count > 0)
            {
                totalConnected = _viewModel.StationList.SelectMany(x => x.ReaderList).Where(r => r.IsConnected).Count();
                // Drops reported since the last restart are not counted toward this one.
                disconnectCount = 0;
                if (totalConnected == 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _viewModel.StationList.Clear();
                        GetReaders();
                    }));

                    return;
                }

                List<ReaderModel> readers = [.. _viewModel.StationList.SelectMany(x => x.ReaderList)];
                foreach (var reader in readers)
                {
                    if (reader.IsConnected)
                    {
                        // The read handler is detached first, so reads arriving during the
                        // shutdown are not added to the list.
                        reader.TagRead -= Reader_TagRead;
                        reader.ForceDisconnect();
                    }
                }
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _viewModel.StationList.Clear();
                    GetReaders();
                }));
            }
        }

        private void Log(string log)
        {
            logViewer.WriteLine(log, StringStyleEnum.normal);
        }

        /// <summary>
        /// Writes the exception's full text, stack trace included, in the error style.
        /// </summary>
        private void LogError(Exception ex)
        {
            logViewer.WriteLine(ex.ToString(), StringStyleEnum.errorText);
        }

        private void LogError(string err)
        {
            logViewer.WriteLine(err, StringStyleEnum.errorText);
        }

        private void StackPanel_FocusableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void StackPanel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Sets the view model's text color to white when the pointer enters. MouseLeave does
            // not reset it.
            _viewModel.TextColor = "#FFFFFF";
        }

        private void StackPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private delegate bool StateChecker();
    }
}
