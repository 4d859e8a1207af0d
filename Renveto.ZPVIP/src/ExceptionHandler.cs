/*
 * Hooks three .NET unhandled-exception sources: the dispatcher, the AppDomain and unobserved
 * tasks. Each exception becomes a multi-line text of type, message, thread (dispatcher only),
 * source, inner exception and stack trace, ending with the catch type. Report sends that text as a
 * trace and as an error log. Init needs Application.Current, so it runs during startup.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.ZPVIP
{
    public class ExceptionHandler
    {
        /// <summary>
        /// Hash code of the last reported exception. Report skips an exception whose hash matches,
        /// so the same exception object reaching two handlers in a row is logged once. Only the
        /// latest hash is kept, so the sequence A, B, A reports A twice.
        /// </summary>
        private static int lastExceptionHash;

        public static void Init()
        {
            Application.Current.DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        private static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // An empty part becomes a bare line break, so the message layout is the same whether
            // or not the value exists.
            var threadName = e.Dispatcher.Thread.Name == null ? "\r\n" : "ThreadName:" + e.Dispatcher.Thread.Name + "\r\n";
            var source = e.Exception.Source == null ? "\r\n" : "Source:" + e.Exception.Source + "\r\n";
            var inner = e.Exception.InnerException == null ? "\r\n" : "InnerException:" + e.Exception.InnerException?.ToString() + "\r\n";
            var msg = e.Exception.GetType().Name + "\r\n" + e.Exception.Message + threadName
                      + "ThreadID:" + e.Dispatcher.Thread.ManagedThreadId + "\r\n"
                      + source + inner + "StackTrace:" + e.Exception.StackTrace
                      + "\r\n Catch Type:DispatcherUnhandledException";
            Report(e.Exception, msg);
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var ex = e.ExceptionObject as Exception;
            if (ex != null)
            {
                var source = ex.Source == null ? "\r\n" : "Source:" + ex.Source + "\r\n";
                var inner = ex.InnerException == null ? "\r\n" : "InnerException:" + ex.InnerException?.ToString() + "\r\n";
                var msg = ex.GetType().Name + "\r\n" + ex.Message + source + inner
                          + "StackTrace:" + ex.StackTrace + "\r\n Catch Type:DomainUnhandledException";
                Report(ex, msg);
            }
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            var source = e.Exception.GetType().Name + "\r\n" + (e.Exception.Source == null ? "\r\n" : "Source:" + e.Exception.Source + "\r\n");
            var inner = e.Exception.InnerException == null ? "\r\n" : "InnerException:" + e.Exception.InnerException?.ToString() + "\r\n";
            // Here the type name comes after the message, inside source; in the other two handlers
            // it comes first.
            var msg = e.Exception.Message + source + inner + "StackTrace:" + e.Exception.StackTrace
                      + "\r\n Catch Type:TaskUnhandledException";
            Report(e.Exception, msg);
        }

        private static void Report(Exception e, string msg)
        {
            if (e.GetHashCode() == lastExceptionHash)
            {
                return;
            }
            lastExceptionHash = e.GetHashCode();
            Log.Trace("dev_unhandled_exception", null, null, null, null, null, msg);
            Log.Error(msg, "UnhandledException");
        }
    }
}
