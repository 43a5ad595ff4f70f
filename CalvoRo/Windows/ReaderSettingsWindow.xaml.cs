/*
 * Shows and controls one RFID reader held by a ReaderModel. The host and port fields are editable
 * only while the reader is disconnected, and the model and firmware details are shown only while
 * it is connected. The connect button either disconnects in place, or connects with the entered
 * host and port and closes the window. The read toggle starts or stops reading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CalvoRo.Models;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for ReaderSettingsWindow.xaml
    /// </summary>
    public partial class ReaderSettingsWindow : Window
    {
        public ReaderModel rfidReader;
        public ReaderSettingsWindow(ReaderModel reader)
        {
            InitializeComponent();
            this.rfidReader = reader;
            ipTxtBox.Text = reader.RfidReader.HostName;
            ipTxtBox.IsEnabled = !reader.RfidReader.IsConnected;
            portIntegerUpDown.Value = (int)reader.RfidReader.Port;
            portIntegerUpDown.IsEnabled = !reader.RfidReader.IsConnected;
            // Reading can only be toggled if the reader was connected when the window opened.
            readBtn.IsEnabled = reader.RfidReader.IsConnected;
            readBtn.IsChecked = reader.IsReading;
            UpdateInfo();
        }
        private void connectBtn_Click(object sender, RoutedEventArgs e)
        {
            // Disconnecting keeps the window open and clears the detail labels. Connecting closes
            // the window, so the labels are not refreshed after a connect.
            if (rfidReader.IsConnected)
            {
                rfidReader.ForceDisconnect();
                this.modelTxtBlock.Text = $"Model: ";
                this.versionTxtBlock.Text = $"Firmware Version: ";
                this.connectBtn.Content = "Connect";
                return;
            };
            // An empty port box keeps the reader's current port.
            rfidReader.Connect(ipTxtBox.Text, (uint)(portIntegerUpDown.Value ?? (int)rfidReader.RfidReader.Port));
            this.Close();
        }

        private void UpdateInfo()
        {
            // Capabilities are read only while connected; otherwise both labels show Not
            // Connected.
            this.modelTxtBlock.Text = $"Model: {(rfidReader.RfidReader.IsConnected ? rfidReader.RfidReader.ReaderCapabilities.ModelName : "Not Connected")}";
            this.versionTxtBlock.Text = $"Firmware Version: {(rfidReader.RfidReader.IsConnected ? rfidReader.RfidReader.ReaderCapabilities.FirwareVersion : "Not Connected")}";
            this.connectBtn.Content = rfidReader.RfidReader.IsConnected ? "Disconnect" : "Connect";
        }

        private void closeBtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void readBtn_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.Value)
                rfidReader.StartRfidReading();
            else
                rfidReader.StopRfidReading();
        }
    }
}
