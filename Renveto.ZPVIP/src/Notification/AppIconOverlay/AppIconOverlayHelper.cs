using System.Collections.Generic;

namespace Renveto.ZPVIP.Notification.AppIconOverlay
{
    /// <summary>
    /// 托盘图标悬浮时显示未读会话列表
    /// </summary>
    public static class AppIconOverlayHelper
    {
        private static AppIconOverlayWindow _window;

        public static void Show(List<MsgItem> items, int totalUnRead, string clickRouterPath)
        {
            Close();
            _window = new AppIconOverlayWindow(items, totalUnRead, clickRouterPath);
            _window.Closed += (s, e) =>
            {
                if (_window == s) _window = null;
            };
            _window.Show();
        }

        public static void Close()
        {
            _window?.Close();
        }
    }
}
