using System;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Protocol;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://native/main/user: the user tab.
    /// </summary>
    public class MainUserHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            Utils.Utils.InvokeOnUIThread(() => MainWindow.ShowWindow(EnumMainWindowTab.EnumMainTab_User, schemeVO.Data));
            return true;
        }
    }
}
