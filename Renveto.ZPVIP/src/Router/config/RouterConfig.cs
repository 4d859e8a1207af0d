using System.Collections;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Router.Handler;

namespace Renveto.ZPVIP.Router.config
{
    /// <summary>
    /// 路由表: the routes of RouterMap this program handles.
    /// </summary>
    public class RouterConfig
    {
        /// <summary>
        /// Routes matched by prefix (DefalutRouterHandler).
        /// </summary>
        public static Hashtable GetHandlers()
        {
            Hashtable table = new Hashtable();
            table.Add(RouterMap.USER_LOGOUT, typeof(LogoutHandler));
            table.Add(RouterMap.USER_LOGOUT_FOR_INVALID, typeof(LogoutHandler));
            return table;
        }

        /// <summary>
        /// Routes matched by their whole path.
        /// </summary>
        public static Hashtable GetSimpleHandlers()
        {
            Hashtable table = new Hashtable();
            table.Add(RouterMap.ZLOG_UPLOAD_LOG, typeof(UploadLogHandler));
            table.Add(RouterMap.ZLOG_UPLOAD_TRACE, typeof(UploadTraceHandler));
            table.Add(RouterMap.MAIN, typeof(MainHandler));
            table.Add(RouterMap.MAIN_IM, typeof(MainIMHandler));
            table.Add(RouterMap.MAIN_USER, typeof(MainUserHandler));
            table.Add(RouterMap.MAIN_SETTING, typeof(MainSettingsHandler));
            return table;
        }
    }
}
