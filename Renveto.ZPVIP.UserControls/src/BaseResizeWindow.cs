using System;
using System.Windows;
using System.Windows.Controls;
using Renveto.ZPVIP.UserControls.Windows;

namespace Renveto.ZPVIP.UserControls
{
    /// <summary>
    /// 无边框、圆角、可拖动边缘调整大小的窗口基类
    /// </summary>
    public class BaseResizeWindow : Window
    {
        private readonly WindowResizeHandler windowResizeHandler;

        public BaseResizeWindow()
        {
            WindowStyle = WindowStyle.None;
            AllowsTransparency = true;
            // WindowResizeHandler looks the template up by key on Loaded, so it must be in this
            // window's resources.
            Resources.MergedDictionaries.Add(new MetroWindowResources());
            Template = (ControlTemplate)FindResource("MetroWindowControlTemplate");
            windowResizeHandler = new WindowResizeHandler(this);
        }

        protected override void OnInitialized(EventArgs e)
        {
            windowResizeHandler.OnInitialized(e);
            base.OnInitialized(e);
        }
    }
}
