using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace CalvoRo.ViewModels
{
    /// <summary>
    /// Change notification for view models whose properties are replaced after binding.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = "")
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
