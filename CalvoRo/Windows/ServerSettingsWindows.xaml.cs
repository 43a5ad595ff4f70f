/*
 * Edits the server host and port in a UserSettings object, with serverTxtBlock and portTxtBlock
 * acting as placeholders over their text boxes. Save normalises the entered server through
 * UriBuilder and writes the host and port back into the passed object.
 */
using System.Windows;
using System.Windows.Input;
using CalvoRo.Helpers;
using CalvoRo.Models;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for ServerSettingsWindows.xaml
    /// </summary>
    public partial class ServerSettingsWindows : Window
    {
        public UserSettings _userSettings;
        public ServerSettingsWindows(UserSettings userSettings)
        {
            InitializeComponent();
            _userSettings = userSettings;
            serverTxtBox.Text = userSettings.ServerHost;
            portTxtBox.Text = userSettings.ServerPort.ToString();
        }

        /// <summary>
        /// Clicking a placeholder focuses its box, and the TextChanged handlers hide the
        /// placeholder whenever the box has text.
        /// </summary>
        private void serverTxtBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            serverTxtBox.Focus();
        }

        private void serverTxtBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if(!string.IsNullOrEmpty(serverTxtBox.Text))
            {
                serverTxtBlock.Visibility = Visibility.Collapsed;
            } else
            {
                serverTxtBlock.Visibility = Visibility.Visible;
            }
        }

        private void portTxtBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            portTxtBox.Focus();
        }

        private void portTxtBox_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if(!string.IsNullOrEmpty(portTxtBox.Text))
            {
                portTxtBlock.Visibility = Visibility.Collapsed;
            } else
            {
                portTxtBlock.Visibility = Visibility.Visible; 
            }
        }

        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            var port = this.portTxtBox.Text;
            var server = this.serverTxtBox.Text;
            // Stays 0 when the server box is empty, so an empty server stores host "" and port 0
            // whatever the port box holds.
            var portNo = 0;
            System.UriBuilder url = null;
            if(!string.IsNullOrEmpty(server))
            {
                // UriBuilder assumes http when no scheme is given, so "example.org" gets port 80,
                // "https://example.org" 443 and "127.0.0.1:5000" 5000.
                url = new System.UriBuilder(server);
                if(string.IsNullOrEmpty(port))
                {
                    portNo = url.Port;
                }else if(!int.TryParse(port, out portNo))
                {
                    // A non-numeric port shows an alert and returns before anything is written,
                    // which keeps the window open.
                    AlertHelper.ShowAlert("The port must be a number.");
                    return;
                }

            }
            _userSettings.ServerHost = url != null ? url.Host : "";
            _userSettings.ServerPort = portNo;
            this.Close();
        }
    }
}
