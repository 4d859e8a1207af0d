using System;
using Renveto.ZPVIP.Commons.Passport;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// zpvip://user/logout and zpvip://user/logoutForInvalid: logs the user out on the UI thread.
    /// </summary>
    public class LogoutHandler : IRouterHandler
    {
        public bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            Utils.Utils.InvokeOnUIThread(UserManager.Logout);
            return true;
        }
    }
}
