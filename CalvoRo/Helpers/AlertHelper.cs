/*
 * Static entry points for modal message windows. The two-argument ShowAlert styles a message box
 * with white text on black, a gray title bar and border, and an optional Cancel button.
 * ShowSuccess and the one-argument ShowAlert build dedicated success and alert windows from the
 * message alone. Every method waits until the user closes its window.
 */
using CalvoRo.CustomMessageBox;

namespace CalvoRo.Helpers;

public class AlertHelper
{
    public static void ShowAlert(string title, string message, bool isCancel = false)
    {
        CustomMaterialMessageBox reportBox = new CustomMaterialMessageBox
        {
            TxtMessage = { Text = message, Foreground = System.Windows.Media.Brushes.White },
            TxtTitle = { Text = title, Foreground = System.Windows.Media.Brushes.White },
        };
        reportBox.MainContentControl.Background = System.Windows.Media.Brushes.Black;
        reportBox.TitleBackgroundPanel.Background = System.Windows.Media.Brushes.Gray;
        reportBox.BorderBrush = System.Windows.Media.Brushes.Gray;
        // Cancel is collapsed unless isCancel is true, so by default only OK is offered.
        reportBox.BtnCancel.Visibility = isCancel ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
        reportBox.BtnOk.Foreground = System.Windows.Media.Brushes.Black;
        reportBox.Show();
    }

    public static void ShowSuccess(string message)
    {
        var alert = new SuccessMessageBoxWindow(message);
        alert.ShowDialog();
    }

    public static void ShowAlert(string message)
    {
        var alert = new AlertMessageBoxWindow(message);
        alert.ShowDialog();
    }
}
