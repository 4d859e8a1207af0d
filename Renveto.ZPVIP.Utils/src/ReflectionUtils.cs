using System;
using System.Reflection;

namespace Renveto.ZPVIP.Utils
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// The type from the named assembly, or null where the assembly or type is absent.
        /// </summary>
        public static Type GetType(string assemblyName, string typeName)
        {
            try
            {
                return Assembly.Load(assemblyName).GetType(typeName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Calls the static method of the type; null where anything is absent.
        /// </summary>
        public static object GetInvokeMethod(string assemblyName, string typeName, string methodName, params object[] args)
        {
            var method = GetType(assemblyName, typeName)?.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
            return method?.Invoke(null, method.GetParameters().Length == 0 ? null : args);
        }
    }
}
