/*
 * Edits the batch size, sync interval, full-sync flag and API route of the passed SyncSettings
 * object, and writes them back only on Save.
 */
using System.Windows;
using CalvoRo.Models;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for SyncSettingsWindow.xaml
    /// </summary>
    public partial class SyncSettingsWindow : Window
    {

        public SyncSettings _syncSettings;
        public SyncSettingsWindow(SyncSettings syncSettings)
        {
            InitializeComponent();
            _syncSettings = syncSettings;
            batchIntegerUpDown.Text = _syncSettings.BatchSize.ToString();
            intervalIntegerUpDown.Text = _syncSettings.SyncInterval.ToString();
            syncToggleSwitch.IsOn = _syncSettings.AlwaysFullSync;
            apiRouteTxtBox.Text = _syncSettings.ApiRoute;
        }

        public void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            // int.Parse throws for text that is not a whole number, and BatchSize is assigned
            // before the interval text is parsed.
            _syncSettings.BatchSize = int.Parse(batchIntegerUpDown.Text);
            _syncSettings.SyncInterval = int.Parse(intervalIntegerUpDown.Text);
            _syncSettings.AlwaysFullSync = syncToggleSwitch.IsOn;
            _syncSettings.ApiRoute = apiRouteTxtBox.Text;
            Close();
        }
    }
}
