/*
 * Modal window that shows the given message in its text block and closes itself when its OK button
 * is clicked.
 */
using System.Windows;

namespace CalvoRo.CustomMessageBox
{
    public partial class AlertMessageBoxWindow : Window
    {
        public AlertMessageBoxWindow(string message)
        {
            InitializeComponent();
            messageBlock.Text = message;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
