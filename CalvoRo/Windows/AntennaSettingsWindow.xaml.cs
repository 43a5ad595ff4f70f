using System.Collections.Generic;
using System.Windows;
using CalvoRo.Models;
using CalvoRo.ViewModels;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for AntennaSettingsWindow.xaml
    /// </summary>
    public partial class AntennaSettingsWindow : Window
    {
        private readonly AntennaSettingsViewModel _viewModel;

        /// <summary>
        /// The given antennas are edited in place, so the caller's list changes even when the window
        /// is closed without Save.
        /// </summary>
        public AntennaSettingsWindow(List<AntennaModel> antennas, string readerName)
        {
            InitializeComponent();
            DataContext = _viewModel = new AntennaSettingsViewModel(antennas);
            readerTxtBlock.Text = "Reader: " + readerName;
        }

        public bool ApplyGroup => applyGroupCheckBox.IsChecked == true;

        public List<AntennaModel> TransmitData => _viewModel.Antennas;

        private void saveBtn_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
