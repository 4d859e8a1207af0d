using System;
using System.Collections.Concurrent;

namespace Renveto.ZPVIP.Utils
{
    /// <summary>
    /// The program's registry of services: one instance per service type.
    /// </summary>
    public static class ServiceProvider
    {
        private static readonly ConcurrentDictionary<Type, object> Services = new ConcurrentDictionary<Type, object>();

        public static void AddService(Type type, object service)
        {
            Services[type] = service;
        }

        public static T GetService<T>()
        {
            return Services.TryGetValue(typeof(T), out object service) ? (T)service : default(T);
        }
    }
}
