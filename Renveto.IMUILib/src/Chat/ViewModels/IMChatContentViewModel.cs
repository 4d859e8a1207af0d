using Renveto.IMUILib.Chat.Events;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.Chat.Messages;
using Renveto.IMUILib.Chat.Models;
using Renveto.IMUILib.WebRTC;
using GalaSoft.MvvmLight.Command;
using Newtonsoft.Json.Linq;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Chat.Helpers;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Msg;
using static WChatCPPWarpLib.Define;
using Renveto.ZPVIP.Web;
using Renveto.ZPVIP.Picture.picture;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Protocol.ZLog;
using WChatCPPWarpLib.Bean;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.IMUILib.ImSdk.Msgs;
using Renveto.IMUILib.ImSdk;

namespace Renveto.IMUILib.Chat.ViewModels
{
    [ExposeServices(ServiceLifetime.Singleton, typeof(IChatContentManager), typeof(IChatContentViewManager))]
    internal class IMChatContentViewModel : BindableBase, IChatContentManager, IChatContentViewManager
    {
        public ICommand MessageClickCommand { get; set; }

        public DelegateCommand LookNewMessageCommand { get; set; }

        public DelegateCommand LookUnReadMessageCommand { get; set; }


        private event ReceiveMessageDelegate CheckNeedShowNewMessageTip;
        private event ScrollToBottomDelegate ScrollToBottomHandle;
        private event ScrollToTopDelegate ScrollToTopHandle;
        private event ScrollToItemDelegate ScrollToItemHandle;
        private event TopUnReadMsgCountDelegate TopUnReadMsgCountHandle;

        private int ReceiveMessageCount;
        private int UnReadMessageShowMinCount = 8;
        private int _AllTopUnReadMsgCount = 0;

        private Visibility _receiveMessageTipVisibility = Visibility.Collapsed;

        public IMChatContentViewModel(IEventAggregator ea)
        {
            MessageClickCommand = new RelayCommand<object>(ClickMessage, false);
            LookNewMessageCommand = new DelegateCommand(lookNewMessage);
            LookUnReadMessageCommand = new DelegateCommand(lookUnReadMessage);

            ea.GetEvent<IMTipHyperlinkEvent>().Subscribe(CustomTipLinkClick);
            ea.GetEvent<IMChatSizeChangedEvent>().Subscribe(ContentSizeChanged);
        }

        private string _receiveMessageText;
        public string ReceiveMessageText
        {
            get { return _receiveMessageText; }
            set
            {
                SetProperty<string>(ref _receiveMessageText, value);
            }
        }
        public Visibility ReceiveMessageTipVisibility
        {
            get { return _receiveMessageTipVisibility; }
            set
            {
                SetProperty<Visibility>(ref _receiveMessageTipVisibility, value);
            }
        }

        private string _unReadMessageText;
        public string UnReadMessageText
        {
            get { return _unReadMessageText; }
            set { SetProperty<string>(ref _unReadMessageText, value); }

        }
        private Visibility _unReadMessageTipVisibility = Visibility.Collapsed;
        public Visibility UnReadMessageTipVisibility
        {
            get { return _unReadMessageTipVisibility; }
            set
            {
                SetProperty<Visibility>(ref _unReadMessageTipVisibility, value);
            }
        }
        private IMChatUser chatUser;
        public IMChatUser ChatUser
        {
            get { return chatUser; }
            set
            {
                SetProperty<IMChatUser>(ref chatUser, value);
                ClearChatContent();
                SelectChatUser();
            }


        }
        private double _maxWidth = 300;
        public double MaxWidth
        {
            get { return _maxWidth; }
            set { SetProperty<double>(ref _maxWidth, value); }
        }
        void SelectChatUser()
        {
            if (ChatUser.UnreadMsgCount > UnReadMessageShowMinCount)
            {
                UnReadMessageTipVisibility = Visibility.Visible;
                var _UnreadMsgCount = ChatUser.UnreadMsgCount > 20 ? "20+" : ChatUser.UnreadMsgCount.ToString();
                UnReadMessageText = string.Format("{0}条新消息", _UnreadMsgCount);
                _AllTopUnReadMsgCount = ChatUser.UnreadMsgCount;
                TopUnReadMsgCountHandle?.Invoke(_AllTopUnReadMsgCount);
            }
        }

        //点击消息中的链接文字
        public void ClickMessage(object arg)
       {

            if (arg is IMMessage uimessage)
            {
                if (!uimessage.Clickable)
                {
                    return;
                }
                switch (uimessage.Message.ShowType)
                {
                    case "image":
                        var imageMsg = (ImImageMsg)uimessage.Message;
                        var images = IMChatImageHelper.ConverterImageUrl(this.ChatUser.MessageList);
                        int index = images.IndexOf(imageMsg.Url);
                        ZpPictureViewer.Instance().LoadPictureViewer(images, index);
                        break;
                    case "universal_card2":
                        var uCardMsg = (ImUniversalCard)uimessage.Message;
                        if (uCardMsg.card_action_pc_url != null)
                        {
                            WebWindow.Show(uCardMsg.card_action_pc_url);
                        }
                        break;
                    case "ZPPC_VideoMsg":
                        //视频面试入口
                        Log.Trace("video_interview_tip_click");
                        OpenVideoInterview();
                        break;
                    case "renveto_card":
                        var cardmsg = (ImCardMsg)uimessage.Message;
                        if (cardmsg.JobUrl != null)
                        {
                            WebWindow.Show(cardmsg.JobUrl);
                        }
                        break;
                }
            }
        }
        private void CustomTipLinkClick(object uimessage)
        {
            if (uimessage is IMTipMessage tipmessage)
            {
                var _richFormat = tipmessage.clickFormat;
                switch (tipmessage.Message.ShowType)
                {
                    case "tip":
                        if (_richFormat != null && _richFormat.url != null && _richFormat.url.Length > 0)
                        {
                            if (_richFormat.action_code == "1003")
                            {
                                WebWindow.Show(appealTipUrlParams(_richFormat.url));
                            }
                            else
                            {
                                WebWindow.Show(_richFormat.url);
                            }
                        }
                        break;
                    case "ZPPC_CustomTip":
                        var imCustomMsg = tipmessage.Message as ImCustomTipMsg;
                        if (imCustomMsg != null && imCustomMsg.RichTextInfo.TipType == CustomTipType.CustomTipType_Video)
                        {
                            //视频面试入口
                            Log.Trace("video_interview_tip_click");
                            OpenVideoInterview();
                        }
                        break;
                }
            }
        }
        public void OpenVideoInterview()
        {
            Log.Debug("和当前用户发起视频面试", TAG);
            if (ChatUser != null)
            {
                WebRCTManager.openVideoCall(ChatUser.userName, ChatUser.User.Id, ChatUser.Header);
            }
        }

        private void ContentSizeChanged(Size size)
        {
            MaxWidth = size.Width - 330 < 300 ? 300 : size.Width - 330;
        }

        private string appealTipUrlParams(string url)
        {
            JObject bizjsonInfo = new JObject();
            bizjsonInfo.Add("sceneid", "97");
            bizjsonInfo.Add("appealsource", "7");
            bizjsonInfo.Add("appealtermsource", "1");
            bizjsonInfo.Add("appealobjtype", "2");
            bizjsonInfo.Add("appealerid", UserManager.Passport.UID);
            bizjsonInfo.Add("appealobjid", UserManager.Passport.UID);
            bizjsonInfo.Add("userid", UserManager.Passport.UID);
            url = url + (url.Contains("?") ? "&" : "?") + "bizjson=" + Uri.EscapeDataString(bizjsonInfo.ToString(Newtonsoft.Json.Formatting.None));
            return url;
        }
        private static string TAG = "IMChatContentViewModel";
        public void ClearChatContent()
        {
            HideReceiveMessageTip();
            HideUnReadMessageTip();
        }

        public void ReceiveMessage(ImMessage msg)
        {
            if (msg.OtherUser.Id == ChatUser.User.Id)
            {
                if (CheckNeedShowNewMessageTip != null)
                {
                    if (CheckNeedShowNewMessageTip())
                    {
                        ReceiveMessageCount = ReceiveMessageCount + 1;
                        ReceiveMessageTipVisibility = Visibility.Visible;
                        ReceiveMessageText = string.Format("有{0}条消息", ReceiveMessageCount);
                    }
                    else
                    {
                        ReceiveMessageCount = 0;
                    }
                }
                if (_AllTopUnReadMsgCount >= UnReadMessageShowMinCount)
                {
                    _AllTopUnReadMsgCount = _AllTopUnReadMsgCount + 1;
                    TopUnReadMsgCountHandle?.Invoke(_AllTopUnReadMsgCount);
                }
            }
        }
        public void CheckReceiveMessageHandle(ReceiveMessageDelegate _delegate)
        {
            CheckNeedShowNewMessageTip = _delegate;
        }
        private void lookNewMessage()
        {
            ScrollToBottomHandle?.Invoke();
        }
        private void lookUnReadMessage()
        {
            if (_AllTopUnReadMsgCount < 20 && _AllTopUnReadMsgCount > 0)
            {
                ScrollToItemHandle?.Invoke(_AllTopUnReadMsgCount);
            }
            else
            {
                ScrollToTopHandle?.Invoke();
            }

        }
        public void ScrollToBottom(ScrollToBottomDelegate _delegate)
        {
            ScrollToBottomHandle = _delegate;
        }

        public void HideReceiveMessageTip()
        {
            ReceiveMessageCount = 0;
            ReceiveMessageTipVisibility = Visibility.Collapsed;
        }
        public void ScrollToTop(ScrollToTopDelegate _delegate)
        {
            ScrollToTopHandle = _delegate;
        }
        public void ScrollItemFromIndex(ScrollToItemDelegate _delegate)
        {
            ScrollToItemHandle = _delegate;
        }
        public void HideUnReadMessageTip()
        {
            UnReadMessageTipVisibility = Visibility.Collapsed;
            _AllTopUnReadMsgCount = 0;
        }
        public void SetTopMsgCount(TopUnReadMsgCountDelegate _delegate)
        {
            TopUnReadMsgCountHandle = _delegate;
        }

    }
}
