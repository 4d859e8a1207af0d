using System;

namespace Renveto.IMUILib.Dependency
{
    /// <summary>
    /// Marks a class that RegisterAssembly registers for the listed service types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class ExposeServicesAttribute : Attribute
    {
        public ServiceLifetime Lifetime { get; }

        public Type[] ServiceTypes { get; }

        public ExposeServicesAttribute(ServiceLifetime lifetime, params Type[] serviceTypes)
        {
            Lifetime = lifetime;
            ServiceTypes = serviceTypes;
        }
    }
}
