/*
 * Message box subclass whose Show opens the window modally, blocking the caller until it closes.
 */
namespace CalvoRo.CustomMessageBox;

public class CustomMaterialMessageBox : MessageBoxWindow
{
    public void Show()
    {
        this.ShowDialog();
    }
}
