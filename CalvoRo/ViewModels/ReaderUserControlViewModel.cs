using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using CalvoRo.Models;

namespace CalvoRo.ViewModels
{
    public class ReaderUserControlViewModel : ViewModelBase
    {
        private string _textColor = "#000000";

        public ReaderUserControlViewModel()
        {
            View = CollectionViewSource.GetDefaultView(TagList);
        }

        public ObservableCollection<RfidStationModel> StationList { get; } = new ObservableCollection<RfidStationModel>();
        public ObservableCollection<TagModel> TagList { get; } = new ObservableCollection<TagModel>();

        /// <summary>
        /// The tag list as shown; selecting a station or reader in the tree sets its filter.
        /// </summary>
        public ICollectionView View { get; }

        public string TextColor
        {
            get => _textColor;
            set => SetProperty(ref _textColor, value);
        }
    }
}
