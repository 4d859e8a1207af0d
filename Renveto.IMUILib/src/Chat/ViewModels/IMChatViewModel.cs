/*
 * Keeps the open conversation's message list for a WPF chat view and connects it to the IM SDK and
 * the Prism event aggregator. SelectTalk resets per-talk state and requests a first page of
 * history. OnFetchHistoryMsg adds each reply to the top of the list and may start a top-up fetch
 * so that the first view reaches maxCount. LoadMoreMessage asks for older pages, anchored on the
 * oldest shown message. SDK callbacks for received, saved, sent and locally inserted messages are
 * handled on the UI dispatcher. The firstHistory and _isLoadingHistory flags are shared between
 * the request path and the reply path.
 */
using GalaSoft.MvvmLight.Command;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Collections.ObjectModel;
using Unity;
using Renveto.IMUILib.Chat.Messages;
using Renveto.IMUILib.Chat.Models;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Chat.Interfaces;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using System.Collections.Generic;
using WChatSDKLib.IM;
using Renveto.IMUILib.Chat.Helpers;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Command;
using Renveto.ZPVIP.Protocol;
using WChatCPPWarpLib.Bean;
using Renveto.IMUILib.Chat.Events;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.WebRTC;
using Renveto.IMUILib.ImSdk.Msgs;
using Newtonsoft.Json;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Chat.ViewModels
{
    /// <summary>
    /// The attribute registers one shared instance under IChatManager, so all talks use this object
    /// and per-talk state must be reset in SelectTalk.
    /// </summary>
    [ExposeServices(ServiceLifetime.Singleton, typeof(IChatManager))]
    class IMChatViewModel : BindableBase, IChatManager, IReceiveMsgListener, IFetchHistoryMsgListener, IReceiveImCommandListener, InsertLocalMsgListener, Helpers.IReceiveInterviewTip, ISendMsgListener
    {

        /// <summary>
        /// 消息的加载方式
        /// </summary>
        public enum MessageTime
        {
            /// <summary>
            /// AddUIMessage inserts History items at index 0, the top of the list.
            /// </summary>
            History = 0, // 历史消息
            /// <summary>
            /// AddUIMessage appends Nearest items at the end of the list.
            /// </summary>
            Nearest // 最近消息
        }

        /// <summary>
        /// 每次请求的条数
        /// </summary>
        const int maxCount = 20;
        /// <summary>
        /// Used as the log tag in InsertVideoMessage.
        /// </summary>
        private string TAG = "IMChatViewModel";

        /// <summary>
        /// True until the first history reply of a talk is handled. SelectTalk and ClearHeadData
        /// set it back to true, and OnFetchHistoryMsg clears it on its first pass, empty or not.
        /// </summary>
        bool firstHistory = true;
        /// <summary>
        /// 是否正在加载历史消息
        /// </summary>
        private bool _isLoadingHistory = false;

        #region Property

        /// <summary>
        /// Used to publish the scroll events for the chat view.
        /// </summary>
        private IEventAggregator _ea;

        /// <summary>
        /// 聊天对象
        /// </summary>
        private IMChatUser chatUser;

        /// <summary>
        /// Filled in by Unity property injection after construction, so it is only available from
        /// SelectTalk onward. SelectTalk hands it the shared ChatUser, and OnReceiveMsg forwards
        /// received messages to it.
        /// </summary>
        [Dependency]
        public IChatContentManager ChatContentManager { get; set; }

        /// <summary>
        /// 视频面试辅助
        /// </summary>
        private IMVideoInterviewTipHelper InterviewTipHelper { get; set; }

        /// <summary>
        /// 消息重发
        /// </summary>
        public ICommand MessageResentAction { get; set; }

        /// <summary>
        /// 加载更多数据
        /// </summary>
        public DelegateCommand LoadMoreDataCommand { get; set; }

        /// <summary>
        /// 加载更多中...
        /// </summary>
        private System.Windows.Visibility _loadMoreVisibility = Visibility.Collapsed;
        /// <summary>
        /// Made visible after a non-empty first page. It is collapsed again when a later page comes
        /// back empty, or by ClearChat.
        /// </summary>
        public System.Windows.Visibility LoadMoreVisibility
        {
            get { return _loadMoreVisibility; }
            set { SetProperty(ref _loadMoreVisibility, value); }
        }

        /// <summary>
        /// 聊天内容
        /// </summary>
        private System.Windows.Visibility _chatViewVisibility = Visibility.Collapsed;
        /// <summary>
        /// SelectTalk makes the chat view visible and ClearHeadData hides it.
        /// </summary>
        public System.Windows.Visibility ChatViewVisibility
        {
            get { return _chatViewVisibility; }
            set { SetProperty(ref _chatViewVisibility, value); }
        }

        /// <summary>
        /// 聊天UI绑定数据
        /// </summary>
        public IMChatUser ChatUser
        {
            get { return chatUser; }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set
            {
                SetProperty(ref chatUser, value);

            }
        }
        #endregion

        /// <summary>
        /// The message collection is created once here and reused for every talk. The receive,
        /// command and global send listeners are registered once for the shared instance. History
        /// listeners are passed with each fetch instead.
        /// </summary>
        public IMChatViewModel(IEventAggregator ea)
        {
            _ea = ea;
            ChatUser = new IMChatUser();
            ChatUser.MessageList = new ObservableCollection<IMMessage>();
            MessageResentAction = new RelayCommand<object>(ClickMessageResend);
            LoadMoreDataCommand = new DelegateCommand(LoadMoreMessage);
            //订阅事件
            ea.GetEvent<VideoEndPubEvent>().Subscribe(InsertVideoMessage);
            ea.GetEvent<ChatActivatedEvent>().Subscribe(ChatActivated);
            ea.GetEvent<ChatTabActivateEvent>().Subscribe(ChatTabActivate);

            //注册回调
            //接收消息回调
            ImSdkMgr.Get().Messenger.RegReceiveMsgCallback(this);
            //接收自定义消息回调
            ImSdkMgr.Get().Command.RegReceiveImCommandListener(this);
            ImSdkMgr.Get().Messenger.RegGlobalSendMsgListener(this);

        }

        /// <summary>
        /// 更新聊天界面
        /// </summary>
        /// <param name="talk"></param>
        public void SelectTalk(ImTalk talk, string username, string header)
        {
            // Set before the fetch so that the coming reply is handled as the first page.
            firstHistory = true;

            ChatViewVisibility = Visibility.Visible;

            _ea.GetEvent<IMChatScrollToEnd>().Publish();
            ChatUser.Talk = talk;
            ChatUser.User = talk.OtherUser;
            ChatUser.userName = username;
            ChatUser.Header = header;
            ChatUser.UnreadMsgCount = talk.UnreadMsgCount;
            ChatContentManager.ChatUser = ChatUser;
            // Runs after ChatUser is filled in. Only the old messages and LastShowTime are
            // dropped, not the new user.
            ClearChat();

            //监听视频面试
            InterviewTipHelper = new IMVideoInterviewTipHelper(ChatUser.User.Id, this);

            // The first request passes -1 instead of a message LocalId as its anchor.
            p_FetchHistoryMessages(ChatUser.User, -1, maxCount);
            System.Diagnostics.Trace.WriteLine("聊天的用户ID是：" + ChatUser.User.Id);
        }

        /// <summary>
        /// 发送文本消息
        /// </summary>
        /// <param name="msg"></param>
        public void SendTextMessage(String msg)
        {
            ImTextMsg textMsg = new ImTextMsg(msg);
            ImSdkMgr.Get().Messenger.SendMsg(textMsg, ChatUser.User, null);
            _ea.GetEvent<IMChatScrollToEnd>().Publish();
        }

        #region 接收消息
        public void OnReceiveMsg(ImMessage msg, int errCode)
        {
            // The SDK callback is moved onto the UI thread. The Dispatcher.Invoke inside
            // AddUIMessage then runs at once, because it is already on that thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // AddUIMessage drops messages whose other user is not the open talk's user.
                AddUIMessage(msg, MessageTime.Nearest);

                if (ChatUser != null && ChatUser.User != null)
                {
                    Window window = AppInfo.MainWindow;
                    // The talk is marked read only when the main window has focus and the IM tab
                    // is showing.
                    if (window != null && window.IsActive && AppInfo.CurrentTab == EnumMainWindowTab.EnumMainTab_IM)
                    {

                        // 消息已读
                        ImSdkMgr.Get().Chat.AckTalkShow(ChatUser.User);
                    }

                    //监听消息
                    var uiMsg = IMMessageConverter.FindUIMessage(ChatUser.MessageList.ToList(), msg);
                    // Null when the message was not added to the list, for example because it
                    // belongs to another conversation.
                    if (uiMsg != null)
                    {
                        //监听视频面试
                        InterviewTipHelper.JudgeNewMsg(uiMsg, ChatUser.MessageList.ToList());
                    }

                    // Every received message goes to ChatContentManager while a user is selected,
                    // whether or not it belongs to the open talk.
                    ChatContentManager.ReceiveMessage(msg);
                }
            });
        }
        #endregion

        #region 获取历史消息
        /// <summary>
        /// Handles both the first page of a talk and the "load more" pages. _isLoadingHistory is
        /// released on every path but a top-up fetch, whose own reply releases it, so
        /// LoadMoreMessage accepts the next request once no fetch is in flight.
        /// </summary>
        public void OnFetchHistoryMsg(List<ImMessage> messages, int retCode)
        {
            // True when this call started another fetch, whose reply must release
            // _isLoadingHistory.
            bool toppingUp = false;
            // An empty later page means there is nothing older to load. Loading stops and the
            // method returns before ScrollLoadMoreEnd.
            if ((messages == null || messages.Count == 0) && !firstHistory)
            {
                LoadMoreVisibility = Visibility.Collapsed;
                _isLoadingHistory = false;
                return;
            }
            else if ((messages == null || messages.Count == 0) && firstHistory)
            {
                // A null or empty first reply still triggers a top-up fetch. The next reply is then treated
                // as a later page, because firstHistory becomes false.
                toppingUp = p_ReloadFirstNextHistory();
                // With an empty list, the top-up fetch asks for all maxCount messages from
                // Talk.LastMsgId. LoadMoreVisibility stays collapsed on this path.
                firstHistory = false;
            }
            else
            {
                // AddUIMessages needs a non-empty list, which every branch that reaches here has.
                if (firstHistory)
                {
                    //加载页面第一轮数据
                    AddUIMessages(messages, true);
                    firstHistory = false;
                    LoadMoreVisibility = Visibility.Visible;
                    // The first page may hold fewer than maxCount items, for example after
                    // filtering by conversation. p_ReloadFirstNextHistory fetches the shortfall,
                    // e.g. 12 shown gives a request for 8 more.
                    toppingUp = p_ReloadFirstNextHistory();

                    //处理消息提醒
                    var msgs = IMMessageConverter.Converter(ChatUser, messages);
                    // The whole first page, converted, goes to the interview tip helper. Later
                    // pages do not.
                    InterviewTipHelper.ViewTipPageShow(msgs);
                }
                else
                {
                    // Later pages, including the top-up reply, are merged above the messages
                    // already shown.
                    AddUIMessages(messages);
                }
            }

            // Publishes the End scroll status after a short delay.
            ScrollLoadMoreEnd();
            // Example: a first page of 12 starts a fetch for 8 more, and the flag stays set. The
            // reply of 8 takes the later-page branch and gives 20. Since it starts no fetch, it
            // releases the flag.
            if (!toppingUp)
            {
                _isLoadingHistory = false;
            }
        }
        #endregion

        #region 接收透传消息
        /// <summary>
        /// 接收透传消息
        /// </summary>
        /// <param name="cmd"></param>
        public void OnReceivedImCommand(ImCommand cmd)
        {
            if (cmd != null)
            {
                // Every non-null command is passed to the call manager.
                WebRCTManager.receiveCall(cmd);
            }
        }
        /// <summary>
        /// Results of InsertLocalMsg calls that pass this listener arrive here. They are appended
        /// only if they belong to the open talk.
        /// </summary>
        public void OnInsertLocalMsgResult(ImMessage msg, int errCode)
        {
            AddUIMessage(msg, MessageTime.Nearest);
        }

        public void OnInsertInterviewTipCallBack(string userId, ImSdk.Msgs.CustomRichTextModel richModel)
        {
            // Tips for any user other than the open talk's user are ignored.
            if (ChatUser.User != null && userId == ChatUser.User.Id && richModel != null)
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    ZPVIP.Protocol.ZLog.Log.Trace("video_interview_tip_number");
                    //插入自定义消息
                    ImCustomTipMsg tipMsg = new ImCustomTipMsg(richModel.RichText, richModel);
                    // Passing this as the listener sends the inserted tip back through
                    // OnInsertLocalMsgResult, which appends it.
                    ImSdkMgr.Get().Messenger.InsertLocalMsg(tipMsg, ChatUser.User, this);
                });
            }
        }
        #endregion

        #region 发送消息回掉
        /// <summary>
        /// Saved messages are appended at the bottom, subject to the same conversation filter as
        /// received ones.
        /// </summary>
        public void OnAfterSaveMsg(ImMessage msg, int errCode)
        {
            AddUIMessage(msg, MessageTime.Nearest);
        }

        public void OnSendMsgResult(ImMessage msg, int errCode)
        {
            // Send results for messages not found in the current list are ignored.
            IMMessage message = IMMessageConverter.FindUIMessage(ChatUser.MessageList.ToList(), msg);
            if (message != null)
            {
                // IsNeedReSend decides the SendSuccess flag on the displayed message.
                if (msg.IsNeedReSend)
                {
                    message.SendSuccess = false;
                }
                else
                {
                    message.SendSuccess = true;
                }
                //监听视频面试
                InterviewTipHelper.JudgeNewMsg(message, ChatUser.MessageList.ToList());
            }
        }
        #endregion

        #region 通话状态插入
        private void InsertVideoMessage(VideoPubParams param)
        {
            // Null content and cuid are replaced by empty strings before they are logged and used.
            var content = param.Content ?? "";
            var cuid = param.Cuid ?? "";
            var source = param.Source;
            var sendBySelf = param.SendBySelf;

            ZLog.Log.Debug("插入音视频消息：content: " + content + "cuid: " + cuid + "sendBySelf: " + sendBySelf, TAG);

            ImVideoMsg videoMsg = new ImVideoMsg(content);

            // Stands for the other party of the call, built from the published cuid and source.
            ImUser user = new ImUser(cuid, source);

            // sendBySelf decides the order of the two users in the SDK call.
            InsertLocalMsg(videoMsg, user, sendBySelf);
        }
        #endregion

        #region 聊天窗口处于活动状态
        /// <summary>
        /// 聊天窗口处于激活状态
        /// </summary>
        void ChatActivated()
        {
            if (ChatUser != null && ChatUser.User != null)
            {
                // Waits 0.3 s off the UI thread, then acknowledges on the dispatcher.
                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(0.3));

                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Checked again after the delay, because the tab or the user may have
                        // changed meanwhile, for example through ClearHeadData.
                        if (AppInfo.CurrentTab == EnumMainWindowTab.EnumMainTab_IM && ChatUser.User != null)
                        {
                            ImSdkMgr.Get().Chat.AckTalkShow(ChatUser.User);
                        }
                    });

                });
            }
        }
        #endregion

        #region htab聊天窗口激活
        void ChatTabActivate()
        {
            // The same read-acknowledgement conditions as in OnReceiveMsg, applied at once with no
            // delay.
            if (ChatUser != null && ChatUser.User != null)
            {
                Window window = AppInfo.MainWindow;
                if (window != null && window.IsActive && AppInfo.CurrentTab == EnumMainWindowTab.EnumMainTab_IM)
                {

                    // 消息已读
                    ImSdkMgr.Get().Chat.AckTalkShow(ChatUser.User);
                }
            }
        }
        #endregion

        #region 点击加载更多,下拉加载
        /// <summary>
        /// 点击加载更多按钮
        /// </summary>
        void LoadMoreMessage()
        {
            // Ignores the request while a fetch is in flight. p_FetchHistoryMessages sets the flag
            // and OnFetchHistoryMsg clears it.
            if (_isLoadingHistory)
            {
                return;
            }

            _ea.GetEvent<IMChatScrollLoadMore>().Publish(LoadMoreStatus.LoadMoreStatus_Begin);
            if (ChatUser.MessageList.Count > 0)
            {
                // The first item is the oldest, since history is always put above older entries.
                // Its LocalId anchors the request for earlier messages.
                long lastMsgLocalId = ChatUser.MessageList.First().Message.LocalId;
                p_FetchHistoryMessages(ChatUser.User, lastMsgLocalId, maxCount);
            }
            else
            {
                // With nothing shown, the talk's LastMsgId is used as the anchor instead.
                long lasttalkId = ChatUser.Talk.LastMsgId;
                p_FetchHistoryMessages(ChatUser.User, lasttalkId, maxCount);
            }
        }
        #endregion

        #region 加载首次历史消息(展示满20条记录)
        /// <summary>
        /// Returns true only when it started a fetch. Example: with 20 or more messages shown,
        /// gapNum is 0 or below and nothing is fetched.
        /// </summary>
        bool p_ReloadFirstNextHistory()
        {
            int gapNum = maxCount - ChatUser.MessageList.Count;
            // An empty list would have no First() to anchor on, so the talk's LastMsgId is used.
            // gapNum then equals maxCount.
            if (ChatUser.MessageList.Count == 0)
            {
                long lastTalkId = ChatUser.Talk.LastMsgId;
                p_FetchHistoryMessages(ChatUser.User, lastTalkId, gapNum);
                return true;
            }
            if (gapNum > 0)
            {
                long lastMsgLocalId = ChatUser.MessageList.First().Message.LocalId;
                p_FetchHistoryMessages(ChatUser.User, lastMsgLocalId, gapNum);
                return true;
            }

            return false;
        }
        #endregion

        #region 业务方法

        /// <summary>
        /// 查询历史消息
        /// </summary>
        /// <param name="user"></param>
        /// <param name="lastMsgLocalId"></param>
        /// <param name="maxCount"></param>
        void p_FetchHistoryMessages(ImUser user, long lastMsgLocalId, int maxCount)
        {
            // Set before the request so that LoadMoreMessage refuses overlapping fetches. The
            // reply comes to OnFetchHistoryMsg through this.
            _isLoadingHistory = true;
            ImSdkMgr.Get().Messenger.FetchHistoryMessages(user, lastMsgLocalId, maxCount, this);
        }

        /// <summary>
        /// 插入本地消息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="chatUser"></param>
        /// <param name="senderBySelf"></param>
        public void InsertLocalMsg(ImMessage msg, ImUser chatUser, bool senderBySelf)
        {
            // The current SDK user and the given user swap argument places depending on
            // senderBySelf.
            ImUser curUser = ImSdkMgr.Get().CurUser;
            if (senderBySelf)
            {
                ImSdkMgr.Get().Messenger.InsertLocalMsg(msg, chatUser, this, null, curUser);
            }
            else
            {
                ImSdkMgr.Get().Messenger.InsertLocalMsg(msg, curUser, this, null, chatUser);
            }
        }

        /// <summary>
        /// 添加聊天消息
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="type"></param>
        private void AddUIMessage(ImMessage msg, MessageTime type)
        {
            // msg.OtherUser must be non-null when msg is. Messages from other conversations are
            // dropped.
            if (msg != null && ChatUser != null && ChatUser.User != null && msg.OtherUser.Id == ChatUser.User.Id)
            {
                IMMessage message = IMMessageConverter.Converter(ChatUser, msg);

                if (message != null)
                {
                    // The list is an ObservableCollection bound to the view, so it is changed only
                    // on the UI thread.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        if (type == MessageTime.History)
                        {
                            ChatUser.MessageList.Insert(0, message);
                        }
                        else if (type == MessageTime.Nearest)
                        {
                            ChatUser.MessageList.Insert(ChatUser.MessageList.Count, message);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 添加聊天消息(批量添加)
        /// </summary>
        /// <param name="messages">消息</param>
        /// <param name="all">是否是数据集合中的所有消息</param>
        private void AddUIMessages(List<ImMessage> messages, bool all = false)
        {
            // messages must be non-empty, because First() throws otherwise. Only the first
            // message's OtherUser is checked against the open talk.
            if (ChatUser != null && ChatUser.User != null && messages.First().OtherUser.Id == ChatUser.User.Id)
            {
                // The direct path is taken only for the first page into an empty list. Any other
                // case rebuilds the list.
                if (all && ChatUser.MessageList.Count == 0)
                {
                    //第一次加载历史消息
                    List<IMMessage> messageList = IMMessageConverter.Converter(ChatUser, messages);
                    // The list is kept oldest-first, since LoadMoreMessage anchors on its first
                    // item. The reply is reversed into that order.
                    messageList.Reverse();  //反序之后正常显示数据
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ChatUser.MessageList.AddRange(messageList);
                    });
                }
                else
                {
                    //非第一次加载历史消息
                    List<IMMessage> messageListNew = new List<IMMessage>();
                    // Reverses the caller's list in place before converting it.
                    messages.Reverse();
                    foreach (var message in messages)
                    {
                        IMMessage tempMessage = IMMessageConverter.Converter(ChatUser, message);

                        // Messages the converter cannot map are skipped one by one here.
                        if (tempMessage != null)
                        {
                            messageListNew.Add(tempMessage);
                        }
                    }

                    //更新聊天历史数据
                    messageListNew.AddRange(ChatUser.MessageList);

                    // The list is cleared and refilled, with the older page placed above the
                    // existing items. Example: 12 shown plus a page of 8 gives 20, with the 8 at
                    // the top.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ChatUser.MessageList.Clear();
                        ChatUser.MessageList.AddRange(messageListNew);
                    });
                }
            }
        }
        #endregion

        #region 聊天窗口操作

        /// <summary>
        /// 清空聊天列表 
        /// </summary>
        private void ClearChat()
        {
            // LastShowTime is reset only when there were messages to clear.
            if (ChatUser != null && ChatUser.MessageList.Count > 0)
            {
                ChatUser.MessageList.Clear();
                // LastShowTime is reset with the list, so the next talk starts its time grouping
                // afresh.
                ChatUser.LastShowTime = 0;
            }

            LoadMoreVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 退出用户--清空数据
        /// </summary>
        public void ClearHeadData()
        {
            // Used when the user signs out. Talk and User become null, which the null checks in
            // the callbacks and in ChatActivated rely on.
            if (ChatUser != null)
            {
                ChatUser.MessageList.Clear();
                ChatUser.Talk = null;
                ChatUser.User = null;
                ChatUser.userName = null;
                ChatUser.Header = null;
                ChatUser.LastShowTime = 0;
            }

            ChatViewVisibility = Visibility.Collapsed;

            firstHistory = true;
        }

        /// <summary>
        /// 点击消息重发
        /// </summary>
        /// <param name="arg"></param>
        public void ClickMessageResend(object arg)
        {
            // Arguments that are not IMMessage are ignored. The resend is passed no listener.
            IMMessage uiMsg = arg as IMMessage;
            if (uiMsg != null)
            {
                // 消息重发
                ImSdkMgr.Get().Messenger.ReSendMsg(uiMsg.Message, null);
            }
        }
        #endregion

        #region 切换用户
        /// <summary>
        /// 切换用户更新用户remark信息
        /// </summary>
        /// <param name="remark"></param>
        public void UpdateUserRemarkInfo(ImRemark remark, UpdateDataRemarkFinish finishDelegate)
        {
            // With a null remark the method returns without calling finishDelegate.
            if (remark == null)
            {
                return;
            }

            // finishDelegate gets true only when errCode equals the SUCCEED code.
            ImSdkMgr.Instance.Contact.UpdateRemarkInfo(ChatUser.User, remark, (errCode, errMsg) =>
            {
                finishDelegate?.Invoke(errCode == ErrCodeHelper.Code(ErrCode.SUCCEED));
            });
        }
        #endregion
        #region 滚动加载
        /// <summary>
        /// 发送滚动完成消息
        /// </summary>
        private void ScrollLoadMoreEnd()
        {
            // A fire-and-forget task waits 0.3 s, then publishes the End status on the UI thread.
            Task.Run(async () =>
            {
                await Task.Delay(TimeSpan.FromSeconds(0.3));

                Application.Current.Dispatcher.Invoke(() =>
                {
                    _ea.GetEvent<IMChatScrollLoadMore>().Publish(LoadMoreStatus.LoadMoreStatus_End);
                });

            });
        }
        #endregion

    }

}
