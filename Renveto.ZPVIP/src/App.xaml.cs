/*
 * Starts the WPF app as a single instance on Prism with a Unity container. Main builds and runs
 * the app only when it is the first instance for the fixed AppId. A later launch is signalled to
 * this instance, which responds by showing the main window. Before Run it initialises the assembly
 * checker, the optional test kit and the service registry, so all three exist when OnStartup runs
 * AppInitialization ahead of Prism's own startup. OnExit shuts down notifications and the store,
 * then ends the process.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Renveto.IMUILib;
using Renveto.ZPVIP.Commons;
using Renveto.ZPVIP.Notification;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.Utils;

namespace Renveto.ZPVIP
{
    public partial class App : PrismApplication, ISingleInstanceApp
    {
        private const string AppId = "{97A2D35E-C32E-4147-A89B-7404E73F908C}";

        private AppInitialization _initialization;

        [STAThread]
        private static void Main(string[] args)
        {
            if (SingleInstance<App>.InitializeAsFirstInstance(AppId))
            {
                var app = new App();
                app.InitializeComponent();
                InitAssemblyChecker();
                InitTestKits();
                ServiceProviderIndexer.init();
                app.Run();
                SingleInstance<App>.Cleanup();
            }
        }

        public App()
        {
            _initialization = new AppInitialization(this);
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Runs before base.OnStartup, which under Prism sets up the container, modules and
            // shell. Logging, store and routing are therefore ready when LaunchWindow and IMModule
            // are built.
            _initialization.OnAppStartup();
            base.OnStartup(e);
            AssemblyChecker.AfterStartup();
        }

        protected override Window CreateShell()
        {
            return Container.Resolve<Renveto.ZPVIP.Main.LaunchWindow>();
        }

        protected override void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            moduleCatalog.AddModule<IMModule>(InitializationMode.WhenAvailable);
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ZPNoticationManager.Dispose();
            ZPStore.Shutdown();
            try
            {
                base.OnExit(e);
            }
            catch
            {
            }
            // Ends the process with code 0 even if foreground threads are still running.
            Environment.Exit(0);
        }

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            Renveto.ZPVIP.Main.MainWindow.ShowWindow();
            return true;
        }

        private static void InitAssemblyChecker()
        {
            AssemblyChecker.Init();
        }

        private static void InitTestKits()
        {
            ReflectionUtils.GetInvokeMethod("Renveto.Dev.Toolkits", "Renveto.Dev.Toolkits.TestKitsManager", "init", null);
        }
    }
}
