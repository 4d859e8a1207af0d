/*
 * The two lifetime choices for dependency registration: Singleton and Transient.
 */
namespace Renveto.IMUILib.Dependency
{
    public enum ServiceLifetime
    {
        Singleton,
        Transient
    }
}
