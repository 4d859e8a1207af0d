using System;
using System.Collections.Generic;
using System.Reflection;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.ZPVIP
{
    /// <summary>
    /// 启动时检查程序引用的程序集能否加载；日志在启动后才可用，所以失败先记下，AfterStartup 时上报
    /// </summary>
    public static class AssemblyChecker
    {
        private static readonly List<string> failures = new List<string>();

        public static void Init()
        {
            var checkedNames = new HashSet<string>();
            var pending = new Stack<Assembly>();
            pending.Push(Assembly.GetEntryAssembly());
            while (pending.Count > 0)
            {
                foreach (AssemblyName name in pending.Pop().GetReferencedAssemblies())
                {
                    if (!checkedNames.Add(name.FullName))
                    {
                        continue;
                    }
                    try
                    {
                        Assembly assembly = Assembly.Load(name);
                        // 只继续检查程序目录下的程序集，框架的不展开
                        if (assembly.Location.StartsWith(AppContext.BaseDirectory, StringComparison.OrdinalIgnoreCase))
                        {
                            pending.Push(assembly);
                        }
                    }
                    catch (Exception e)
                    {
                        failures.Add(name.FullName + ": " + e.Message);
                    }
                }
            }
        }

        public static void AfterStartup()
        {
            foreach (string failure in failures)
            {
                Log.Error(failure, "AssemblyChecker");
                Log.Trace("dev_assembly_load_failure", failure);
            }
            failures.Clear();
        }
    }
}
