/*
 * Shows a window whose spinnerText element displays the text passed in.
 */
using System.Windows;

namespace CalvoRo.Windows
{
    /// <summary>
    /// Interaction logic for SpinnerWindow.xaml
    /// </summary>
    public partial class SpinnerWindow : Window
    {
        public SpinnerWindow(string text)
        {
            InitializeComponent();
            this.spinnerText.Text = text;
        }
    }
}
