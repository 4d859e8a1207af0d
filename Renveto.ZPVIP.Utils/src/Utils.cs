using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;

namespace Renveto.ZPVIP.Utils
{
    public static class Utils
    {
        // Null where the WPF runtime is absent; work then runs on the calling thread.
        private static readonly Type WpfApplication = Type.GetType("System.Windows.Application, PresentationFramework");

        public static void InvokeOnUIThread(Action action)
        {
            if (WpfApplication == null)
            {
                action();
                return;
            }
            InvokeOnDispatcher(action);
        }

        public static void InvokeOnUIThread(Action action, int delayMs)
        {
            InvokeDelay(action, delayMs);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InvokeOnDispatcher(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.BeginInvoke(action);
            }
        }

        public static void InvokeDelay(Action action, int ms)
        {
            Task.Delay(ms).ContinueWith(t => InvokeOnUIThread(action));
        }

        public static string GetAppVersion()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return assembly.GetName().Version?.ToString();
        }

        public static string GetOSVersion()
        {
            return Environment.OSVersion.Version.ToString();
        }

        public static string GetAppRootNameSpace()
        {
            var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
            return assembly.GetName().Name;
        }

        public static string ExceptionToString(this Exception e)
        {
            return e == null ? "" : e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace
                + (e.InnerException != null ? Environment.NewLine + "---> " + ExceptionToString(e.InnerException) : "");
        }
    }
}
