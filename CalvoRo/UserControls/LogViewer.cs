using System.Windows.Controls;
using System.Windows.Media;

/// <summary>
/// How a LogViewer line is drawn.
/// </summary>
public enum StringStyleEnum
{
    normal,
    errorText
}

/// <summary>
/// Shows log lines, newest at the bottom. WriteLine may be called from any thread; the line is
/// added on the control's own thread.
/// </summary>
public class LogViewer : ListBox
{
    public void WriteLine(string text, StringStyleEnum style)
    {
        Dispatcher.BeginInvoke(() =>
        {
            var line = new TextBlock
            {
                Text = text,
                Foreground = style == StringStyleEnum.errorText ? Brushes.Red : Foreground
            };
            Items.Add(line);
            ScrollIntoView(line);
        });
    }

    public void Clear()
    {
        Items.Clear();
    }
}
