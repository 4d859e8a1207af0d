namespace Renveto.IMUILib.ImSdk.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WChatSDKLib.IM;
    using WChatSDKLib.IM.Interface;

    /// <summary>
    /// 撩撩列表缓存: the recent talks, newest first, loaded after login and kept up to date by the
    /// SDK's talk-change listener. DataChangeCbs runs after every change.
    /// </summary>
    public class ImChatDataSource : ITalkListChangedListener, RecentTalksFetchListener
    {
        private static ImChatDataSource _instance;
        private static readonly object syncLocker = new object();

        private readonly List<ImChatBean> chats = new List<ImChatBean>();

        public event Action DataChangeCbs;

        public static ImChatDataSource Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (syncLocker)
                    {
                        if (_instance == null)
                            _instance = new ImChatDataSource();
                    }
                }
                return _instance;
            }
        }

        private ImChatDataSource()
        {
            ImSdkMgr.Get().Chat.RegTalkListChangedListener(this);
            ImSdkMgr.Get().Account.LoginSucceedEvents += () => ImSdkMgr.Get().Chat.FetchRecentTalks(ImConstant.MaxChatListFetchSize, this);
            ImSdkMgr.Get().Account.LogoutEvents += code => OnFetchRecentTalks(0, new List<ImTalk>(), 0);
        }

        /// <summary>
        /// 有未读消息的撩撩, newest first
        /// </summary>
        public List<ImChatBean> LastUnReadChats
        {
            get { lock (chats) return chats.Where(c => c.UnreadMsgCount > 0).ToList(); }
        }

        public ImChatBean LastUnReadChat
        {
            get { return LastUnReadChats.FirstOrDefault(); }
        }

        public int TotalUnreadCount
        {
            get { lock (chats) return chats.Sum(c => c.UnreadMsgCount); }
        }

        /// <summary>
        /// Hands each cached chat, newest first, to the accessor.
        /// </summary>
        public void AccessChats(IChatAccessor accessor)
        {
            List<ImChatBean> list;
            lock (chats) list = chats.ToList();
            accessor.OnAccessBegin();
            foreach (var chat in list)
            {
                accessor.OnAccessChat(chat);
            }
            accessor.OnAccessEnd();
        }

        public void OnFetchRecentTalks(int retCode, List<ImTalk> talks, int unReadCount)
        {
            if (talks == null)
            {
                return;
            }

            lock (chats) chats.Clear();
            OnTalkListChanged(retCode, talks);
        }

        /// <summary>
        /// A changed talk replaces the one with the same user; a deleted one leaves the list.
        /// </summary>
        public void OnTalkListChanged(int retCode, List<ImTalk> talks)
        {
            if (talks == null)
            {
                return;
            }

            lock (chats)
            {
                foreach (var talk in talks)
                {
                    if (talk == null || talk.CheckInvalid())
                    {
                        continue;
                    }

                    chats.RemoveAll(c => talk.OtherUser.Equals(c.OtherUser));
                    if (!talk.IsDeleted)
                    {
                        chats.Add(new ImChatBean(talk));
                    }
                }
                chats.Sort((a, b) => b.TalkUpdateTime.CompareTo(a.TalkUpdateTime));
            }

            DataChangeCbs?.Invoke();
        }
    }
}
