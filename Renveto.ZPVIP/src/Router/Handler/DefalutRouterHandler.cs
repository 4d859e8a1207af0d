using System;
using System.Collections.Generic;
using System.Linq;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// Matches a link's path against the registered keys by prefix, the longest key first, so
    /// a route is tested before the shorter routes that are its prefix (see RouterMap).
    /// </summary>
    public class DefalutRouterHandler : TopRouterHander
    {
        private Dictionary<string, Type> HandlerTable = new Dictionary<string, Type>();

        public void RegisterHandler(string key, Type type)
        {
            if (!HandlerTable.ContainsKey(key))
            {
                HandlerTable.Add(key, type);
            }
        }

        public override bool Handler(RouterSchemeVO schemeVO, Object Context)
        {
            foreach (string key in HandlerTable.Keys.OrderByDescending(k => k.Length))
            {
                if (schemeVO.FullPath.StartsWith(key, StringComparison.Ordinal))
                {
                    return ((IRouterHandler)Activator.CreateInstance(HandlerTable[key])).Handler(schemeVO, Context);
                }
            }
            return false;
        }
    }
}
