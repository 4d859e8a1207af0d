/*
 * Registers the app's server API, router, logger and command-invoke implementations in
 * ServiceProvider, keyed by type. Main calls it before the app runs, so startup code can resolve
 * them. The router entry shares RouterManager's single instance.
 */
using Renveto.ZPVIP.Commons.Hybrid;
using Renveto.ZPVIP.Commons.ServerApi;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web.Handler;
using Renveto.ZPVIP.ZLogDataServices;

namespace Renveto.ZPVIP
{
    class ServiceProviderIndexer
    {
        internal static void init()
        {
            ServiceProvider.AddService(typeof(ServerApiFactory), new ServerApiFactoryImpl());
            ServiceProvider.AddService(typeof(IRouterManager), RouterManager.GetInstance());
            ServiceProvider.AddService(typeof(ILogger), new LoggerImpl());
            ServiceProvider.AddService(typeof(ICmdInvokeHandler), new ExtendCmdInvokeHandler());
        }
    }
}
