using System;
using System.Windows.Controls;
using System.Windows.Documents;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.List.Models;
using Prism.Commands;
using Prism.Mvvm;
using Renveto.IMUILib.Chat.Helpers;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Protocol;
using Renveto.IMUILib.Dependency;
using Unity;
using WChatSDKLib.IM;
using static WChatCPPWarpLib.Define;
using Renveto.IMUILib.ImSdk;
using Renveto.IMUILib.WebRTC;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Chat.ViewModels
{
    [ExposeServices(ServiceLifetime.Singleton, typeof(IChatInputManager))]
    public class IMChatInputViewModel : IChatInputManager
    {
        #region Properties
        public ChatUserInfo UserInfo { get; set; }

        public DelegateCommand Send_Click_Command { get; set; }
        public DelegateCommand VideoBtn_Click_Command { get; set; }

        public FlowDocument Message { get; private set; }

        [Dependency]
        public IChatManager ChatManager { get; set; }
        #endregion

        #region Constructors
        public IMChatInputViewModel()
        {
            Message = new FlowDocument();
            Send_Click_Command = new DelegateCommand(Send_Click);
            VideoBtn_Click_Command = new DelegateCommand(Video_Call);
        }
        #endregion
        private void Send_Click()
        {
            Log.Trace("message_send");
            var text = FlowDocumentToString(Message);
            if (text != null && text.Length > 0)
            {
                if (text.Length > 1200)
                {
                    MessageToastManager.ShowMessage("发送文字过长，最多1200字", AppInfo.MainWindow);
                    return;
                }
                ChatManager.SendTextMessage(text);
                Message.Blocks.Clear();
                //删除草稿
                if (UserInfo.tTalk?.Draft?.Content != null)
                {
                    ImDraft Draft = ImDraft.BuildTextDraft(null);
                    ImSdkMgr.Get().Chat.UpdateDraft(UserInfo.tTalk.OtherUser, Draft, null, TalkType.NORMAL);
                }
            }
        }
        public void Video_Call()
        {
            if (UserInfo != null)
            {
                Log.Trace("video_interview_button_click");
                WebRCTManager.openVideoCall(UserInfo.userName, UserInfo.id, UserInfo.Header);
            }
        }
        public string FlowDocumentToString(FlowDocument document)
        {
            string content = "";
            foreach (Block block in document.Blocks)
            {
                if (block is Paragraph)
                {
                    foreach (Inline inline in (block as Paragraph).Inlines)
                    {
                        Run text = inline as Run;
                        if (text != null)
                        {
                            content += text.Text;
                        }
                        else if (inline is LineBreak)
                        {
                            content += Environment.NewLine;
                        }
                        else
                        {
                            InlineUIContainer inlineUI = inline as InlineUIContainer;
                            if (inlineUI != null)
                            {
                                Image image = (Image)inlineUI.Child;
                                if (image.Tag == null)
                                {
                                    content += "[图片]";
                                }
                                else
                                {
                                    content += image.Tag?.ToString();
                                }
                            }
                        }
                    }
                }
                else if (block is BlockUIContainer)
                {
                    content += "[图片]";
                }
                content += Environment.NewLine;
            }
            return content?.TrimEnd();
        }
        public Image FlowDocumentToImage(FlowDocument document)
        {
            return null;
        }
        public void CurrentChatUser(ChatUserInfo user)
        {

            try
            {
                //再切换之前，讲之前的文本，存为草稿
                if (UserInfo != null)
                {
                    string content = FlowDocumentToString(Message);
                    if (!string.IsNullOrEmpty(content))
                    {
                        ImDraft Draft = ImDraft.BuildTextDraft(content);
                        ImSdkMgr.Get().Chat.UpdateDraft(UserInfo.tTalk.OtherUser, Draft, null, TalkType.NORMAL);
                    }
                }
                UserInfo = user;
                Message.Blocks.Clear();
                if (user.tTalk.Draft != null)
                {
                    ImDraft _Draft = user.tTalk.Draft;
                    if (_Draft.Type == (int)DraftContntType.Text)
                    {
                        if (_Draft.Content is DraftContentText)
                        {
                            var Text = (_Draft.Content as DraftContentText).Text;
                            if (Text?.Length > 0)
                            {
                                var paragraph = IMTextToRichHelper.TextToRichParagraph(Text);
                                paragraph.LineHeight = 20;
                                Message.Blocks.Add(paragraph);
                                //使用后删除草稿
                                if (user.tTalk?.Draft?.Content != null)
                                {
                                    ImDraft Draft = ImDraft.BuildTextDraft(null);
                                    ImSdkMgr.Get().Chat.UpdateDraft(UserInfo.tTalk.OtherUser, Draft, null, TalkType.NORMAL);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
