// Stand-in for Prism.Unity's PrismApplication: on start-up builds the Unity container, registers the app's types, reads the
// module catalog, sets CommonServiceLocator's ServiceLocator, creates the shell, initializes the modules and shows the shell.
using System;
using System.Collections.Generic;
using System.Windows;
using CommonServiceLocator;
using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Unity;

namespace Prism.Unity
{
    public abstract class PrismApplication : Application
    {
        public IContainerProvider Container { get; private set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainer();
            var extension = new UnityContainerExtension(container);
            Container = extension;
            container.RegisterInstance<IContainerProvider>(extension);
            container.RegisterInstance<IContainerRegistry>(extension);
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            container.RegisterSingleton<IRegionManager, RegionManager>();
            RegisterTypes(extension);

            var catalog = new ModuleCatalog();
            ConfigureModuleCatalog(catalog);
            var locator = new UnityServiceLocatorAdapter(container);
            ServiceLocator.SetLocatorProvider(() => locator);

            var shell = CreateShell();
            foreach (var moduleType in catalog.Modules)
            {
                var module = (IModule)container.Resolve(moduleType);
                module.RegisterTypes(extension);
                module.OnInitialized(extension);
            }
            shell?.Show();
        }

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract Window CreateShell();

        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
        }
    }

    internal class UnityContainerExtension : IContainerRegistry, IContainerProvider
    {
        private readonly IUnityContainer _container;

        public UnityContainerExtension(IUnityContainer container)
        {
            _container = container;
        }

        public void Register(Type from, Type to) => _container.RegisterType(from, to);

        public void RegisterSingleton(Type from, Type to) => _container.RegisterSingleton(from, to);

        public T Resolve<T>() => _container.Resolve<T>();
    }

    internal class UnityServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly IUnityContainer _container;

        public UnityServiceLocatorAdapter(IUnityContainer container)
        {
            _container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key) => _container.Resolve(serviceType, key);

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType) => _container.ResolveAll(serviceType);
    }
}
