using System;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Protocol;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://native/main: shows the main window on its current tab.
    /// </summary>
    public class MainHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            Utils.Utils.InvokeOnUIThread(() => MainWindow.ShowWindow(EnumMainWindowTab.EnumMainTab_None, schemeVO.Data));
            return true;
        }
    }
}
