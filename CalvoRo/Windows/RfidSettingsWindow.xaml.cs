/*
 * Edits the API key and route of the passed RfidSettings object. Save writes both text boxes back
 * into that same object and closes; closing any other way leaves the object untouched.
 */
using System.Windows;
using CalvoRo.Models;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for RfidSettingsWindow.xaml
    /// </summary>
    public partial class RfidSettingsWindow : Window
    {
        public RfidSettings _rfidSettings;
        public RfidSettingsWindow(RfidSettings rfidSettings)
        {
            InitializeComponent();
            _rfidSettings = rfidSettings;
            apiKeyTxtBox.Text = _rfidSettings.ApiKey;
            apiRouteTxtBox.Text = _rfidSettings.ApiRoute;
        }

        public void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            _rfidSettings.ApiKey = apiKeyTxtBox.Text;
            _rfidSettings.ApiRoute = apiRouteTxtBox.Text;
            Close();
        }
    }
}
