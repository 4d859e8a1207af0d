using System.Collections.ObjectModel;
using Renveto.IMUILib.SystemMsg.Models;

namespace Renveto.IMUILib.SystemMsg.DB
{
    /// <summary>
    /// Static entry points for system messages. Each call creates a new proxy, except the unread
    /// queries, which can reuse one the caller passes in. QueryablePage returns null both for an
    /// empty page and for a failed query, never an empty collection, so callers must check for
    /// null.
    /// </summary>
    public  class SystemMessageDB
    {
        public static ObservableCollection<SystemMessage> QueryablePage(int pageIndex, int PageNumber, bool Unread = false,long lastTime = -1)
        {
            SystemMessageDBProxy<SystemMessage> proxy = new SystemMessageDBProxy<SystemMessage>();

            var result = proxy.QueryablePage(pageIndex, PageNumber, Unread, lastTime);

            // An empty list becomes null, which matches the null the proxy returns on error.
            if (result != null && result.Count > 0)
            {
                return new ObservableCollection<SystemMessage>(result);
            }
            return null;

        }


        public static int UpdateItem(SystemMessage message)
        {
            SystemMessageDBProxy<SystemMessage> proxy = new SystemMessageDBProxy<SystemMessage>();
            return proxy.UpdateItem(message);
        }

        public static int InsertItem(SystemMessage message)
        {
            SystemMessageDBProxy<SystemMessage> proxy = new SystemMessageDBProxy<SystemMessage>();
            return proxy.InsertItem(message);
        }

        
        /// <summary>
        /// With no proxy given, a fresh one is created just for this count.
        /// </summary>
        public static int UnreadMessageCount(SystemMessageDBProxy<SystemMessage> proxy = null)
        {
            if (proxy == null)
            {
                proxy = new SystemMessageDBProxy<SystemMessage>();
            }
            return proxy.UnreadMessageCount();
        }

        public static SystemMessage GetLastUnReadMessage(SystemMessageDBProxy<SystemMessage> proxy = null)
        {
            if (proxy == null)
            {
                proxy = new SystemMessageDBProxy<SystemMessage>();
            }
            return proxy.GetLastUnReadMessage();
        }
    }    
}
