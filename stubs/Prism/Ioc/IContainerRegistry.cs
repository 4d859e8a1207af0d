// Stand-in for Prism's container abstraction (Prism.Ioc): registering and resolving types.
using System;

namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        void Register(Type from, Type to);

        void RegisterSingleton(Type from, Type to);
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
    }
}
