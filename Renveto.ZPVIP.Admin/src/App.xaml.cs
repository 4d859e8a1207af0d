/*
 * Handles one external launch and then exits: it logs the command-line arguments, turns the first
 * argument into a router scheme, and runs the handler for that scheme's path. Only the
 * settings/startup/resetRegistry path does any work, by passing a "name" from the scheme's JSON
 * data to the task-manager helper. Every branch reports no pending async work, so the app always
 * shuts down after dispatch.
 */
using Renveto.ZPVIP.Commons.Startup;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Utils;
using System;
using System.Diagnostics;
using System.Windows;

namespace Renveto.ZPVIP.Admin
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Trace.WriteLine("StartupEventArgs: ");
            Console.WriteLine("StartupEventArgs: ");
            foreach (var arg in e.Args)
            {
                Trace.WriteLine(arg);
                Console.WriteLine(arg);
            }

            DispatchArgs(e);
        }

        private void DispatchArgs(StartupEventArgs e)
        {
            // 没有参数
            if (e.Args == null || e.Args.Length == 0)
            {
                Shutdown();
                return;
            }
            // 解析成功，路由处理，按ZPVIP约定协议处理外部调起

            try
            {
                // Only the first argument is used. A string that is not a valid absolute URI makes
                // the Uri constructor throw, and the catch below turns that into a shutdown.
                RouterSchemeVO schemeVo = RouterSchemeHelper.Convert(new Uri(e.Args[0]));
                bool waitAsync;
                // waitAsync tells the caller whether to keep the process alive.
                HandleRouter(schemeVo, out waitAsync);
                if (waitAsync == false)
                {
                    Shutdown();
                }
            }
            catch
            {
                Shutdown();
            }
        }

        private void HandleRouter(RouterSchemeVO schemeVo, out bool waitAsync)
        {
            if (schemeVo == null)
            {
                waitAsync = false;
                return;
            }
            // This is an exact, case-sensitive string match on FullPath, and any other path falls
            // to default.
            switch (schemeVo.FullPath)
            {
                case "zpvip://settings/startup/resetRegistry":
                    waitAsync = false;
                    HandleStartupResetRegistry(schemeVo);
                    break;
                default:
                    waitAsync = false;
                    break;
            }
        }

        private static void HandleStartupResetRegistry(RouterSchemeVO schemeVo)
        {
            Trace.WriteLine("HandleStartupResetRegistry");
            // If the data cannot be parsed or the name is empty, the method returns without
            // calling the helper.
            var objJson = JsonUtils.ToJsonObject(schemeVo.Data);
            if (objJson == null)
            {
                return;
            }
            var name = JsonUtils.OptString(objJson, "name", "");
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            TaskManagerHelper.SetStartupEnable(name);
        }
    }
}
