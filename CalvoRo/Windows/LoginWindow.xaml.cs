/*
 * Signs the user in to the server named in the user settings. The settings are read once from
 * UserSettings.json, or made new when that file is absent, and this one object is used throughout.
 * It is handed to the server settings dialog and saved after that dialog closes. A successful
 * login stores the username, token, store code and local sync choice, then shows MainWindow. A
 * failed login only shows the server's message.
 */
using System;
using System.Windows;
using CalvoRo.Helpers;
using CalvoRo.Models;
using CalvoRo.Services;
using RestSharp;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        private readonly SettingsManager<UserSettings> _userSettingsManager;
        private readonly UserSettings _userSettings;

        public LoginWindow()
        {
            InitializeComponent();
            _userSettingsManager = new SettingsManager<UserSettings>("UserSettings.json");
            _userSettings = _userSettingsManager.LoadSettings() ?? new UserSettings();
            usernameTxtBox.Text = _userSettings.Username;
            localSyncCheckBox.IsChecked = _userSettings.EnableLocalSync;
        }

        private void serverSettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            var serverSettingsWindow = new ServerSettingsWindows(_userSettings);
            serverSettingsWindow.ShowDialog();
            _userSettingsManager.SaveSettings(serverSettingsWindow._userSettings);
        }

        /// <summary>
        /// The server's address follows the scheme rule of the connection checks: https for port
        /// 443, http otherwise.
        /// </summary>
        private async void loginBtn_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(_userSettings.ServerHost))
            {
                AlertHelper.ShowAlert("Enter the server's address in Server Settings first.");
                return;
            }
            SyncService.RestClient = new RestClient(new UriBuilder(_userSettings.ServerPort == 443 ? "https" : "http", _userSettings.ServerHost, _userSettings.ServerPort).Uri);
            // Disabled while the login call is awaited, so a second click cannot start a second
            // login; it is enabled again once the call returns.
            loginBtn.IsEnabled = false;
            var resp = await SyncService.ApiLogin(usernameTxtBox.Text, passwordBox.Password);
            loginBtn.IsEnabled = true;
            if (resp.Success)
            {
                _userSettings.Username = usernameTxtBox.Text;
                _userSettings.Token = resp.Token;
                _userSettings.StoreCode = resp.StoreCode;
                _userSettings.EnableLocalSync = localSyncCheckBox.IsChecked == true;
                _userSettingsManager.SaveSettings(_userSettings);
                // NavigateTo hides the window on top of its history, rather than closing it, and
                // shows MainWindow.
                NavigationService.NavigateTo(new MainWindow());
            }
            else
            {
                AlertHelper.ShowAlert(resp.Message);
            }
        }
    }
}
