using Renveto.IMUILib.SystemMsg.DB;
using Renveto.IMUILib.SystemMsg.Events;
using Renveto.IMUILib.SystemMsg.Models;

namespace Renveto.IMUILib.SystemMsgr
{
    /// <summary>
    /// 系统消息管理: keeps the received system messages in the user's database and tells the
    /// listeners of ReceivedMessage.
    /// </summary>
    public class SystemMessageManager
    {
        private static readonly SystemMessageManager Manager = new SystemMessageManager();

        public event ReceivedMessageEventHandler ReceivedMessage;

        private SystemMessageManager()
        {
        }

        public static SystemMessageManager GetInstance()
        {
            return Manager;
        }

        /// <summary>
        /// Creates the table in the logged-in user's database.
        /// </summary>
        public void Init()
        {
            new SystemMessageDBProxy<SystemMessage>().CreateTable(typeof(SystemMessage));
        }

        /// <summary>
        /// Only a message marked BStore is stored; every one is passed on.
        /// </summary>
        public void ReceiveMessage(SystemMessage message)
        {
            if (message.BStore)
            {
                SystemMessageDB.InsertItem(message);
            }

            ReceivedMessage?.Invoke(this, new ReceivedMessageEventArgs(message));
        }
    }
}
