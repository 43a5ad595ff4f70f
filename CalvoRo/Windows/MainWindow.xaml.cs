/*
 * Hosts the main shell. It loads sync, RFID and user settings from three JSON files through
 * SettingsManager, and writes default sync and RFID settings when none load. It builds a
 * MainViewModel from the user settings, and the side buttons switch mainContent between that view
 * model's sync, reader and alarm controls. The close button only hides the window and shows the
 * AppNotifyIcon tray icon; double-clicking the icon shows the window again. Each settings dialog
 * edits the held settings object, which is saved after the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Hardcodet.Wpf.TaskbarNotification;
using CalvoRo.Models;
using CalvoRo.ViewModels;
using CalvoRo.Services;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {

        private readonly MainViewModel _viewModel;
        private readonly SettingsManager<SyncSettings> _syncSettingsManager;
        private SyncSettings _syncSettings;
        private readonly SettingsManager<RfidSettings> _rfidSettingsManager;
        private RfidSettings _rfidSettings;
        private readonly SettingsManager<UserSettings> _userSettingsManager;
        private UserSettings _userSettings;
        /// <summary>
        /// The close button makes this tray icon visible when it hides the window, and a
        /// double-click collapses the icon again when it restores the window.
        /// </summary>
        private TaskbarIcon tb;

        public MainWindow()
        {
            InitializeComponent();
            _syncSettingsManager = new SettingsManager<SyncSettings>("SyncSettings.json");
            _syncSettings = _syncSettingsManager.LoadSettings();
            _rfidSettingsManager = new SettingsManager<RfidSettings>("RfidSettings.json");
            _rfidSettings = _rfidSettingsManager.LoadSettings();
            _userSettingsManager = new SettingsManager<UserSettings>("UserSettings.json");
            _userSettings = _userSettingsManager.LoadSettings();

            // A null load result is replaced by defaults and written back, so the file can be
            // loaded on the next start.
            if (_syncSettings == null)
            {
                _syncSettings = new SyncSettings();
                _syncSettingsManager.SaveSettings(_syncSettings);
            }
            if (_rfidSettings == null)
            {
                _rfidSettings = new RfidSettings();
                _rfidSettingsManager.SaveSettings(_rfidSettings);
            }
            _viewModel = new MainViewModel(_userSettings);
            // EnableLocalSync decides whether the sync button shows and which control appears
            // first: the sync control when it is on, the reader control when it is off.
            if (_userSettings.EnableLocalSync)
            {
                syncBtn.Visibility = Visibility.Visible;
                mainContent.Content = _viewModel.SyncUserControl;
            }
            else
            {
                syncBtn.Visibility = Visibility.Collapsed;
                mainContent.Content = _viewModel.ReaderUserControl;
            }
            tb = (TaskbarIcon)FindResource("AppNotifyIcon");
            tb.TrayMouseDoubleClick += Tb_TrayMouseDoubleClick;
        }

        /// <summary>
        /// Restores the hidden window and hides the tray icon, undoing closeBtn_Click.
        /// </summary>
        private void Tb_TrayMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            Show();
            tb.Visibility = Visibility.Collapsed;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is pressed, so other buttons are ignored
            // here.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        private void syncBtn_Click(object sender, RoutedEventArgs e)
        {
            mainContent.Content = _viewModel.SyncUserControl;
        }

        private void rfidBtn_Click(object sender, RoutedEventArgs e)
        {
            mainContent.Content = _viewModel.ReaderUserControl;
        }

        private void syncSettings_Click(object sender, RoutedEventArgs e)
        {
            var syncSettingsWindow = new SyncSettingsWindow(_syncSettings);
            // ShowDialog blocks until the dialog closes. The dialog changes the passed object only
            // when its save button is pressed, and the result is saved here however the dialog was
            // closed.
            syncSettingsWindow.ShowDialog();
            _syncSettings = syncSettingsWindow._syncSettings;
            _syncSettingsManager.SaveSettings(_syncSettings);
        }

        private void rfidSettings_Click(object sender, RoutedEventArgs e)
        {
            var rfidSettingsWindow = new RfidSettingsWindow(_rfidSettings);
            // Same flow as the sync settings: the dialog's object is read back and saved after the
            // dialog closes.
            rfidSettingsWindow.ShowDialog();
            _rfidSettings = rfidSettingsWindow._rfidSettings;
            _rfidSettingsManager.SaveSettings(_rfidSettings);
        }

        private void ordersBtn_Click(object sender, RoutedEventArgs e)
        {
            Services.NavigationService.NavigateTo(new GARMENIX.OrdersWindow());
        }

        private void restartMenuItem_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ReaderUserControl.RestartService();
        }

        private void logoutBtn_Click(object sender, RoutedEventArgs e)
        {
            // The reader control is closed and the tray handler removed before navigating back, so
            // a later tray double-click cannot show this window again.
            _viewModel.ReaderUserControl.Close();
            this.tb.TrayMouseDoubleClick -= Tb_TrayMouseDoubleClick;
            Services.NavigationService.NavigateBack();
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Hides rather than closes, so the window and its controls stay alive while only the
            // tray icon is visible.
            this.Visibility = Visibility.Hidden;
            tb.Visibility = Visibility.Visible;
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {
            // Undoes any maximize, so the window never stays maximized.
            if (this.WindowState == WindowState.Maximized)
            {
                this.WindowState = WindowState.Normal;
            }
        }

        private void alarmBtn_Click(object sender, RoutedEventArgs e)
        {
            mainContent.Content = _viewModel.AlarmUserControl;
        }

        private void alarmSettings_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
