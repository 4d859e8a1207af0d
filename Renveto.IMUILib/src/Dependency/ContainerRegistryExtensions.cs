using System;
using System.Reflection;
using Prism.Ioc;

namespace Renveto.IMUILib.Dependency
{
    public static class ContainerRegistryExtensions
    {
        /// <summary>
        /// Registers each class of the assembly marked [ExposeServices] for its service types. A
        /// singleton is registered once under its own type, so all its service types share one
        /// instance.
        /// </summary>
        public static void RegisterAssembly(this IContainerRegistry containerRegistry, Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // Types whose dependencies cannot be loaded are skipped.
                types = e.Types;
            }
            foreach (var type in types)
            {
                var attribute = type?.GetCustomAttribute<ExposeServicesAttribute>();
                if (attribute == null || !type.IsClass || type.IsAbstract)
                {
                    continue;
                }

                if (attribute.Lifetime == ServiceLifetime.Singleton)
                {
                    containerRegistry.RegisterSingleton(type, type);
                }
                foreach (var serviceType in attribute.ServiceTypes)
                {
                    containerRegistry.Register(serviceType, type);
                }
            }
        }
    }
}
