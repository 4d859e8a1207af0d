// Stand-in for Prism's modules (Prism.Modularity): the catalog lists module types; each module registers its types, then is initialized.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public enum InitializationMode
    {
        WhenAvailable
    }

    public interface IModuleCatalog
    {
        void AddModule<T>(InitializationMode mode) where T : IModule;
    }

    public class ModuleCatalog : IModuleCatalog
    {
        public List<Type> Modules { get; } = new List<Type>();

        public void AddModule<T>(InitializationMode mode) where T : IModule
        {
            Modules.Add(typeof(T));
        }
    }
}
