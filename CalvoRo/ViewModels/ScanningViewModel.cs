using System.Collections.ObjectModel;

namespace CalvoRo.ViewModels
{
    public class ScanningViewModel : ViewModelBase
    {
        private ObservableCollection<string> _orders = new ObservableCollection<string>();

        /// <summary>
        /// Numbers of the delivery orders still to load.
        /// </summary>
        public ObservableCollection<string> Orders
        {
            get => _orders;
            set => SetProperty(ref _orders, value);
        }
    }
}
