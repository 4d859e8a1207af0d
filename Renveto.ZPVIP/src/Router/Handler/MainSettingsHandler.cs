using System;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Protocol;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://native/main/settings: the settings tab.
    /// </summary>
    public class MainSettingsHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            Utils.Utils.InvokeOnUIThread(() => MainWindow.ShowWindow(EnumMainWindowTab.EnumMainTab_Setting, schemeVO.Data));
            return true;
        }
    }
}
