using System.Windows.Controls;

namespace CalvoRo.UserControls
{
    /// <summary>
    /// The alarm view that MainViewModel declares; nothing creates it yet, so it has no content.
    /// </summary>
    public class AlarmUserControl : UserControl
    {
    }
}
