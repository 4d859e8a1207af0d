using System;
using Renveto.ZPVIP.Main;
using Renveto.ZPVIP.Protocol;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://native/main/im: the IM tab; data names the chat to open.
    /// </summary>
    public class MainIMHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            Utils.Utils.InvokeOnUIThread(() => MainWindow.ShowWindow(EnumMainWindowTab.EnumMainTab_IM, schemeVO.Data));
            return true;
        }
    }
}
