namespace CalvoRo.CustomMessageBox
{
    /// <summary>
    /// The alert box's message and OK button, titled as a success.
    /// </summary>
    public class SuccessMessageBoxWindow : AlertMessageBoxWindow
    {
        public SuccessMessageBoxWindow(string message) : base(message)
        {
            Title = "Success";
        }
    }
}
