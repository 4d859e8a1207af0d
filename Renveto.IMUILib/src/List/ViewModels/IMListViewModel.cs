using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Events;
using Prism.Mvvm;
using Renveto.IMUILib.Chat.Data.Tag;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.ImSdk.Cache;
using Renveto.IMUILib.Interfaces;
using Renveto.IMUILib.List.Interfaces;
using Renveto.IMUILib.List.Models;
using Renveto.IMUILib.position;

namespace Renveto.IMUILib.List.ViewModels
{
    /// <summary>
    /// 撩撩列表：ImChatDataSource中的会话(最新在前)，按未读、标记和职位筛选
    /// </summary>
    [ExposeServices(ServiceLifetime.Singleton, typeof(IIMListManager))]
    public class IMListViewModel : BindableBase, IIMListManager, IChatAccessor
    {
        public const string AllTags = "全部标记";
        public const string AllPositions = "全部职位";

        private readonly IIMPageManager _pageManager;
        private List<ChatUserInfo> _accessChats;
        private List<Positionlist> _positions;

        public ObservableCollection<ChatUserInfo> ChatList { get; } = new ObservableCollection<ChatUserInfo>();

        // 第一项为不筛选
        public List<string> TagFilters { get; } = new[] { AllTags }.Concat(TagBean.GetTagList().Select(t => t.TagData)).ToList();

        public List<Positionlist> PositionFilters
        {
            get
            {
                if (_positions == null)
                {
                    _positions = new List<Positionlist> { new Positionlist { title = AllPositions } };
                    _positions.AddRange(PositionDataSource.GetAllPositions());
                }
                return _positions;
            }
        }

        private bool _onlyUnread;
        public bool OnlyUnread
        {
            get { return _onlyUnread; }
            set
            {
                if (SetProperty(ref _onlyUnread, value))
                    resetDataSource();
            }
        }

        private int _tagIndex;
        public int TagIndex
        {
            get { return _tagIndex; }
            set
            {
                if (SetProperty(ref _tagIndex, value))
                    resetDataSource();
            }
        }

        private Positionlist _position;
        public Positionlist Position
        {
            get { return _position; }
            set
            {
                if (SetProperty(ref _position, value))
                    resetDataSource();
            }
        }

        private ChatUserInfo _selectedChat;
        /// <summary>
        /// 选中会话时打开聊天
        /// </summary>
        public ChatUserInfo SelectedChat
        {
            get { return _selectedChat; }
            set
            {
                if (SetProperty(ref _selectedChat, value) && value != null)
                {
                    _pageManager.SelectCurrentTalk(value);
                }
            }
        }

        public IMListViewModel(IIMPageManager pageManager, IEventAggregator ea)
        {
            _pageManager = pageManager;
            ImChatDataSource.Instance.DataChangeCbs += () => ZPVIP.Utils.Utils.InvokeOnUIThread(resetDataSource);
            ea.GetEvent<NotificationOpenChatEvent>().Subscribe(OpenChat);
            resetDataSource();
        }

        public void resetDataSource()
        {
            ImChatDataSource.Instance.AccessChats(this);
        }

        /// <summary>
        /// 打开该用户的会话
        /// </summary>
        private void OpenChat(string cuid)
        {
            var chat = ChatList.FirstOrDefault(c => c.id == cuid);
            if (chat != null)
            {
                SelectedChat = chat;
            }
        }

        public void OnAccessBegin()
        {
            _accessChats = new List<ChatUserInfo>();
        }

        public void OnAccessChat(ImChatBean bean)
        {
            if (OnlyUnread && bean.UnreadMsgCount <= 0)
            {
                return;
            }
            if (TagIndex > 0 && TagBean.ParserFromRemark(bean.Talk.Contact?.Remark)?.TagData != TagFilters[TagIndex])
            {
                return;
            }
            if (Position != null && Position.infoId != 0 && bean.ReferJobInfoId != Position.infoId.ToString())
            {
                return;
            }
            _accessChats.Add(new ChatUserInfo
            {
                tTalk = bean.Talk,
                id = bean.OtherUser.Id,
                userName = bean.Talk.Contact?.User?.UserName,
                Header = bean.Talk.Contact?.User?.Avatar
            });
        }

        /// <summary>
        /// 刷新列表，保留选中的会话但不重新打开
        /// </summary>
        public void OnAccessEnd()
        {
            var selectedId = _selectedChat?.id;
            ChatList.Clear();
            foreach (var chat in _accessChats)
            {
                ChatList.Add(chat);
            }
            _selectedChat = ChatList.FirstOrDefault(c => c.id == selectedId);
            RaisePropertyChanged(nameof(SelectedChat));
        }
    }
}
