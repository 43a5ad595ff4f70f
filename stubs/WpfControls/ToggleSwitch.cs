// Stand-in for MahApps.Metro's ToggleSwitch, which no registry serves here: a check box whose
// Header is its label.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class ToggleSwitch : CheckBox
    {
        public object Header
        {
            get => Content;
            set => Content = value;
        }

        public bool IsOn
        {
            get => IsChecked == true;
            set => IsChecked = value;
        }
    }
}
