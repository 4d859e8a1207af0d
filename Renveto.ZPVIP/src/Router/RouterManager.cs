/*
 * Dispatches URI strings to handler types kept in two registration tables. The private constructor
 * runs once, builds the single instance and registers a default top handler. init then loads the
 * configured tables: general handler types are forwarded into the default handler, and simple
 * handlers are kept as a map from full path to type. RouterHandler parses the URI into a scheme
 * object, tries a fresh instance of the simple handler for its full path, and then offers the
 * target to each top handler in turn, stopping at the first that returns true. Registration never
 * overwrites a key, so the first registration for a key stays in place.
 */
using System;
using System.Collections;
using System.Text;
using Renveto.DataServices;
using Renveto.ZPVIP.Router.config;
using Renveto.ZPVIP.Router.Handler;
using Renveto.ZPVIP.Protocol.Router;

namespace Renveto.ZPVIP.Router
{
    /**
     * 路由注册中
     */
    public class RouterManager: IRouterManager
    {
        /// <summary>
        /// Created by the static initializer, so the constructor and its default-handler
        /// registration have run before any caller reaches GetInstance.
        /// </summary>
        private static RouterManager _RouterManager = new RouterManager();

        /// <summary>
        /// The top handler that receives every RegisterHandler(Type) registration; it is also
        /// stored in TopHandlerTable under its type name.
        /// </summary>
        private DefalutRouterHandler DefaultHandler;

        /// <summary>
        /// Top handlers keyed by type name or by a given key; RouterHandler walks its values, and
        /// Hashtable gives no fixed enumeration order.
        /// </summary>
        private Hashtable TopHandlerTable = new Hashtable();

        /// <summary>
        /// Maps a full path string to a handler Type; RouterHandler creates a new instance of that
        /// type for each dispatch.
        /// </summary>
        private Hashtable HandlerTable = new Hashtable();

        //singleton
        private RouterManager()
        {
            InitHandlers();
        }

        public static void init()
        {
            // Both table loaders skip entries whose value is not a Type.
            GetInstance().RegisterHandler(RouterConfig.GetHandlers());
            GetInstance().RegisterSimpleHandler(RouterConfig.GetSimpleHandlers());
        }

        public static RouterManager GetInstance()
        {
			return _RouterManager;
        }

        public bool RouterHandler(string uri)
        {
            return RouterHandler(uri, null);
        }

        //Context 用于组件之间数据传递
        public bool RouterHandler(string uri, object Context)
        {
            // A malformed URI makes new Uri throw; the exception is swallowed, target stays null,
            // and the method returns false without consulting any handler.
            RouterSchemeVO target = null;
            try
            {
                target = RouterSchemeHelper.Convert(new Uri(uri));
            }
            catch (Exception)
            {
            }
            if (target != null)
            {
                // Simple handlers get the first chance. The type is created by its full name from
                // the executing assembly; if creation or Handler throws, the exception is
                // swallowed, and if Handler returns false, dispatch goes on to the top handlers.
                if (HandlerTable[target.FullPath] != null)
                {
                    try
                    {
                        Type type = (Type)HandlerTable[target.FullPath];
                        if (((IRouterHandler)System.Reflection.Assembly.GetExecutingAssembly().
                        CreateInstance(type.FullName)).Handler(target, Context))
                        {
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // While only the default handler is registered, its answer decides the result.
                foreach (TopRouterHander topHandler in TopHandlerTable.Values)
                {
                    if (topHandler.Handler(target, Context))
                    {
						return true;
                    }
                }
            }
            return false;
        }

        //注册路由事件
        private void InitHandlers()
        {
            // Prevents a second default handler; RegisterHandler calls this on every registration.
            if (DefaultHandler == null)
            {
                DefaultHandler = new DefalutRouterHandler();
                RegisterTopHandler(DefaultHandler);
            }
        }

        /// <summary>
        /// An empty key becomes the handler's runtime type name, so the default handler is stored
        /// under its namespace-qualified type name; duplicate keys are ignored.
        /// </summary>
        private void RegisterTopHandler(TopRouterHander routerHandler, String key = "")
        {
            if (TopHandlerTable == null)
            {
                TopHandlerTable = new Hashtable();
            }

            if (routerHandler != null)
            {
                key = string.IsNullOrEmpty(key) ? routerHandler.GetType().ToString() : key;
                if (!TopHandlerTable.ContainsKey(key))
                {
                    TopHandlerTable.Add(key, routerHandler);
                }
            }
        }

        /// <summary>
        /// Registers a handler type with the default handler under key, or under type.ToString()
        /// when key is empty. A key that matches one of the top handler keys is skipped, so nothing
        /// can be registered under the default handler's own name.
        /// </summary>
        public void RegisterHandler(Type type, String key = "")
        {
            InitHandlers();
            if (type == null)
            {
                return;
            }
            key = string.IsNullOrEmpty(key) ? type.ToString() : key;
            if (!TopHandlerTable.ContainsKey(key))
            {
                DefaultHandler.RegisterHandler(key,type);
            }
        }

        /**
         * 注册路由表
         */
        public void RegisterHandler(Hashtable table)
        {
            // A null table does nothing; every key must be a string, or the cast in the foreach
            // throws.
            if (table == null)
            {
                return;
            }

            foreach (string key in table.Keys)
            {
				if (table[key] is Type)
				{
					RegisterHandler((Type)table[key], key);
				}
            }
        }

        /**
       * 注册简单路由 映射
       */

        public void RegisterSimpleHandler(string key, Type type)
        {
            // A call missing either the type or a non-empty key is ignored without notice.
            if (type == null || string.IsNullOrEmpty(key))
            {
                return;
            }
            if (HandlerTable == null)
            {
                HandlerTable = new Hashtable();
            }
            // The first registration wins; a later call with the same key leaves the earlier type
            // in place.
            if (!HandlerTable.ContainsKey(key))
            {
                HandlerTable.Add(key, type);
            }
        }

        /**
        * 注册简单路由表
        */
        public void RegisterSimpleHandler(Hashtable table)
        {
            if (table == null)
            {
                return;
            }

            foreach (string key in table.Keys)
            {
                if (table[key] is Type)
                {
                    RegisterSimpleHandler(key, (Type)table[key]);
                }
            }
        }
    }
}
