// Stand-in for Hardcodet.NotifyIcon.Wpf's TaskbarIcon, which no registry serves here: a tray icon,
// drawn by a Windows Forms NotifyIcon, that shows while its Visibility is Visible.
using System;
using System.Windows;
using Forms = System.Windows.Forms;

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement
    {
        private readonly Forms.NotifyIcon _notifyIcon = new Forms.NotifyIcon { Icon = System.Drawing.SystemIcons.Application };

        public TaskbarIcon()
        {
            _notifyIcon.DoubleClick += (sender, e) => TrayMouseDoubleClick?.Invoke(this, new RoutedEventArgs());
            Dispatcher.ShutdownStarted += (sender, e) => _notifyIcon.Dispose();
        }

        public event RoutedEventHandler TrayMouseDoubleClick;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibilityProperty)
                _notifyIcon.Visible = Visibility == Visibility.Visible;
        }
    }
}
