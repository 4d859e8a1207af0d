using System.Collections.Generic;
using System.Windows;

namespace Renveto.ZPVIP
{
    /// <summary>
    /// 程序窗口状态，如 "MainWindow:Normal:Active,WebWindow:Hidden"
    /// </summary>
    public static class AppWindowsStateUtils
    {
        public static string getAppWindowsState()
        {
            var states = new List<string>();
            foreach (Window window in Application.Current.Windows)
            {
                states.Add(window.GetType().Name + ":" + (window.IsVisible ? window.WindowState.ToString() : "Hidden")
                    + (window.IsActive ? ":Active" : ""));
            }
            return string.Join(",", states);
        }
    }
}
