// Stand-in for ToastNotifications' Notifier: shows each notification's display part in one small topmost window at the
// configured corner; the lifetime supervisor decides when a notification closes, and its close removes the display part.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using ToastNotifications.Core;
using ToastNotifications.Lifetime.Clear;

namespace ToastNotifications
{
    public class Notifier : IDisposable
    {
        private readonly NotifierConfiguration _configuration = new NotifierConfiguration();
        // The application's dispatcher, as the library takes it: the notifier may be made on a thread that runs none.
        private readonly Dispatcher _dispatcher = Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
        private Window _window;
        private StackPanel _panel;

        public Notifier(Action<NotifierConfiguration> configureAction)
        {
            configureAction(_configuration);
            _configuration.LifetimeSupervisor.CloseNotificationRequested += OnCloseNotificationRequested;
        }

        public void Notify<TMessage>(Func<TMessage> createNotificationFunc) where TMessage : NotificationBase
        {
            _dispatcher.Invoke(() =>
            {
                var notification = createNotificationFunc();
                notification.CloseAction = n => _dispatcher.BeginInvoke(new Action(() => _configuration.LifetimeSupervisor.CloseNotification(n)));
                if (_window == null)
                    CreateWindow();
                _panel.Children.Add(notification.DisplayPart);
                _window.Show();
                _configuration.LifetimeSupervisor.PushNotification(notification);
            });
        }

        public void ClearMessages(ClearAll clearStrategy)
        {
            _dispatcher.Invoke(() => _configuration.LifetimeSupervisor.ClearMessages(clearStrategy));
        }

        public void Dispose()
        {
            _dispatcher.Invoke(() =>
            {
                _configuration.LifetimeSupervisor.CloseNotificationRequested -= OnCloseNotificationRequested;
                _configuration.LifetimeSupervisor.Dispose();
                _window?.Close();
            });
        }

        private void CreateWindow()
        {
            _window = new Window
            {
                WindowStyle = WindowStyle.None,
                AllowsTransparency = true,
                Background = Brushes.Transparent,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
                Width = _configuration.DisplayOptions.Width,
                SizeToContent = SizeToContent.Height,
                Content = _panel = new StackPanel()
            };
            _window.SizeChanged += (s, e) =>
            {
                var position = _configuration.PositionProvider.GetPosition(_window.ActualWidth, _window.ActualHeight);
                _window.Left = position.X;
                _window.Top = position.Y;
            };
            _window.PreviewKeyDown += (s, e) => _configuration.KeyboardEventHandler?.Handle(e);
        }

        private void OnCloseNotificationRequested(object sender, CloseNotificationEventArgs e)
        {
            _panel.Children.Remove(e.Notification.DisplayPart);
            if (_panel.Children.Count == 0)
                _window.Hide();
        }
    }
}
