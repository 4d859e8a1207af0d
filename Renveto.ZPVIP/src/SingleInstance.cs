using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Renveto.ZPVIP
{
    /// <summary>
    /// 单实例：第一个进程持有命名互斥量并在命名管道上等待，之后启动的进程把参数交给它后退出
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private static Mutex singleInstanceMutex;

        private static string pipeName;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string applicationIdentifier = uniqueName + Environment.UserName;
            pipeName = applicationIdentifier + "_pipe";
            bool firstInstance;
            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                new Thread(ListenForArgs) { IsBackground = true }.Start();
            }
            else
            {
                SignalFirstInstance(Environment.GetCommandLineArgs());
            }
            return firstInstance;
        }

        public static void Cleanup()
        {
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Dispose();
                singleInstanceMutex = null;
            }
        }

        private static void SignalFirstInstance(IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    client.Connect(3000);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (var arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 每个连接读一组参数（一行一个），在 UI 线程交给应用
        /// </summary>
        private static void ListenForArgs()
        {
            try
            {
                while (true)
                {
                    var args = new List<string>();
                    using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In))
                    {
                        server.WaitForConnection();
                        using (var reader = new StreamReader(server))
                        {
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                args.Add(line);
                            }
                        }
                    }
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                        ((TApplication)Application.Current).SignalExternalCommandLineArgs(args)));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
