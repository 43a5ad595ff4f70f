using System.Windows;

namespace CalvoRo.CustomMessageBox
{
    /// <summary>
    /// A titled message box; AlertHelper sets its texts and colours. OK and Cancel both close it.
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public MessageBoxWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
