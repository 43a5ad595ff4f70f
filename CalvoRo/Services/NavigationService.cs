using System.Collections.Generic;
using System.Windows;

namespace CalvoRo.Services
{
    /// <summary>
    /// Moves between full-screen windows: the one navigated to is shown and the one before it only
    /// hidden, so going back shows it again as it was. The start window is the first on the stack.
    /// </summary>
    public static class NavigationService
    {
        private static readonly Stack<Window> History = new Stack<Window>();

        public static void NavigateTo(Window window)
        {
            if (History.Count == 0)
                History.Push(Application.Current.MainWindow);
            History.Peek().Hide();
            History.Push(window);
            window.Show();
        }

        public static void NavigateBack()
        {
            History.Pop().Close();
            History.Peek().Show();
        }
    }
}
