using System;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using CalvoRo.Models;
using CalvoRo.Services;
using JsonDataClass.Mongo;
using Timer = System.Timers.Timer;

namespace CalvoRo.UserControls
{
    /// <summary>
    /// Syncs the mark-sold item serials changed on the server, batch by batch, on a timer.
    /// </summary>
    public partial class SyncUserControl : UserControl
    {
        readonly SettingsManager<SyncSettings> _syncSettingsManager = new SettingsManager<SyncSettings>("SyncSettings.json");
        readonly SettingsManager<UserSettings> _userSettingsManager = new SettingsManager<UserSettings>("UserSettings.json");
        readonly object isBusy = new object();
        Timer syncTimer;

        public SyncUserControl()
        {
            InitializeComponent();
            // MainWindow writes the default sync settings before this control is created.
            syncTimer = new Timer(_syncSettingsManager.LoadSettings()!.SyncInterval * 1000);
            syncTimer.Elapsed += SyncTimer_Elapsed;
            syncTimer.AutoReset = true;
            syncTimer.Start();
        }

        /// <summary>
        /// A tick that comes while a pass still runs is skipped, so passes never overlap.
        /// </summary>
        private void SyncTimer_Elapsed(object? sender, System.Timers.ElapsedEventArgs e)
        {
            if (!Monitor.TryEnter(isBusy))
                return;
            try
            {
                Sync();
            }
            finally
            {
                Monitor.Exit(isBusy);
            }
        }

        /// <summary>
        /// Settings are read again on each pass, so edits apply on the next one. LastSync moves to
        /// the pass's start only when every batch is posted; a failed call ends the pass and the
        /// next one asks for the same range again.
        /// </summary>
        private void Sync()
        {
            var passStart = DateTime.Now;
            var syncSettings = _syncSettingsManager.LoadSettings()!;
            var userSettings = _userSettingsManager.LoadSettings()!;
            syncTimer.Interval = syncSettings.SyncInterval * 1000;

            var range = SyncService.GetItemSerialRangeId(syncSettings.AlwaysFullSync ? null : syncSettings.LastSync, userSettings.Token!);
            if (!range.Success)
            {
                LogError("Getting the serial range failed! " + range.Message);
                return;
            }

            var synced = 0;
            // A range of 0 to 0 means that nothing changed.
            for (var startId = range.StartId; range.LastId > 0 && startId <= range.LastId; startId += syncSettings.BatchSize)
            {
                var lastId = Math.Min(startId + syncSettings.BatchSize - 1, range.LastId);
                var batch = SyncService.GetItemSerialsByRange(startId, lastId, userSettings.Token!);
                if (!batch.Success)
                {
                    LogError($"Getting serials {startId} to {lastId} failed! " + batch.Message);
                    return;
                }

                var posted = SyncService.UpdateItemSerialsMySql(syncSettings.ApiRoute, batch.Serials.Select(x => new MarkSoldSerialModel(x)).ToList(), userSettings.Token!);
                if (!posted.Success)
                {
                    LogError($"Posting serials {startId} to {lastId} failed! " + posted.Message);
                    return;
                }
                synced += batch.Serials.Count;
            }

            syncSettings.LastSync = passStart;
            _syncSettingsManager.SaveSettings(syncSettings);
            Log("Synced " + synced + " serials.");
        }

        private void Log(string log)
        {
            logViewer.WriteLine(log, StringStyleEnum.normal);
        }

        private void LogError(string err)
        {
            logViewer.WriteLine(err, StringStyleEnum.errorText);
        }
    }
}
