/*
 * Routes commands from a web page into the app's router as zpvip scheme URIs. When the page
 * supplies a URI, only a zpvip one is forwarded as it is. When it supplies none, a URI is built
 * from the command name and its JSON arguments. The synchronous and asynchronous entry points
 * behave the same, and both return true once the router has been given the request.
 */
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;
using Newtonsoft.Json.Linq;
using System;
using System.Text;

namespace Renveto.ZPVIP.Commons.Hybrid
{
    public class ExtendCmdInvokeHandler : ICmdInvokeHandler
    {
        public bool OnAsyncInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            if (uri != null)
            {
                // A URI with any other scheme falls through to false, so this handler does not
                // claim the command.
                if ("zpvip".Equals(uri.Scheme))
                {
                    ServiceProvider.GetService<IRouterManager>().RouterHandler(uri.ToString(), jsAction);
                    return true;
                }
            }
            else
            {
                String uriString = ConvertToUri(cmd, args, null);
                ServiceProvider.GetService<IRouterManager>().RouterHandler(uriString, jsAction);
                return true;
            }
            return false;
        }

        public bool OnInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            if (uri != null)
            {
                if ("zpvip".Equals(uri.Scheme))
                {
                    ServiceProvider.GetService<IRouterManager>().RouterHandler(uri.ToString(), jsAction);
                    return true;
                }
            }
            else
            {
                String uriString = ConvertToUri(cmd, args, null);
                ServiceProvider.GetService<IRouterManager>().RouterHandler(uriString, jsAction);
                return true;
            }
            return false;
        }

        private static string ConvertToUri(string cmd, JObject args, JavaScriptAction jsAction)
        {
            StringBuilder sb = new StringBuilder("zpvip" + "://");
            sb.Append(cmd);
            if (args != null)
            {
                sb.Append("?data=").Append(UrlUtils.UrlEncode(args.ToString()));
            }
            if (jsAction != null)
            {
                sb.Append(args == null ? "?" : "&").Append(jsAction.callbackId);
            }
            return sb.ToString();
        }
    }
}
