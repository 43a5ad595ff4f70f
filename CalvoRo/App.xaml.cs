/*
 * Handles UI-thread exceptions that nothing else catches by logging them, telling the user and
 * ending the process, and adds or removes a per-user Run registry value for this executable so
 * Windows starts it at logon.
 */
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Diagnostics;
using CalvoRo.Helpers;
using System;

namespace CalvoRo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            LogHelper.LogWrite(args.Exception);
            MessageBox.Show("An unexpected exception has occurred. Shutting down the application. Please check the log file for more details.");
            // The exception is marked handled so WPF's default crash path does not run, then the
            // process exits at once with code 0.
            args.Handled = true;
            Environment.Exit(0);
        }

        private void RegisterInStartup(bool isChecked)
        {
            using var key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            // Adding writes the running executable's path, while removing passes false so an
            // absent value raises no error.
            if (isChecked)
                key.SetValue("CalvoRo", Process.GetCurrentProcess().MainModule.FileName);
            else
                key.DeleteValue("CalvoRo", false);
        }
    }
}
