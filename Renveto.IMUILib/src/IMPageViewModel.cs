/*
 * The IIMPageManager service, marked as a singleton. It coordinates which conversation is current:
 * SelectCurrentTalk passes the chosen user to the head, chat and input managers and then publishes
 * SelectChatEvent. ChatHeadManager arrives through the constructor, while ChatManager and
 * ChatInputManager are injected as properties. A logout clears the stored chat data.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using WChatSDKLib.IM;
using WChatCPPWarpLib;
using System.Windows;
using Renveto.IMUILib.Chat.Helpers;
using Renveto.IMUILib.Chat.Interfaces;
using Renveto.IMUILib.Chat.ViewModels;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.Interfaces;
using Renveto.IMUILib.List.Models;
using Renveto.IMUILib.List.ViewModels;
using Renveto.IMUILib.Resume;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web;
using CommonServiceLocator;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Prism.Ioc;
using Prism.Unity;
using Unity;
using Renveto.IMUILib.Captcha;
using System.Windows.Controls;
using Renveto.IMUILib.Chat.Views;

namespace Renveto.IMUILib
{
    [ExposeServices(ServiceLifetime.Singleton, typeof(Renveto.IMUILib.Interfaces.IIMPageManager))]
    public class IMPageViewModel : IIMPageManager
    {
        #region Private Fields
        private IEventAggregator _ea = null;
        #endregion
        #region Properties
        /// <summary>
        /// Unity fills [Dependency] properties after the constructor returns, so the constructor
        /// can use only ChatHeadManager.
        /// </summary>
        [Dependency]
        public Chat.Interfaces.IChatManager ChatManager {get; set;}
        [Dependency]
        public Chat.Interfaces.IChatInputManager ChatInputManager{get; set;}
        public Chat.Interfaces.IChatHeadManager ChatHeadManager{get; set;}
        public ICommand ResumeClickCommand { get; set; }
        /// <summary>
        /// ExpandResume flips this flag on every callback, whatever value it is passed.
        /// </summary>
        private bool _isShowResume { get; set; }
        private WChatSDKLib.IM.ImTalk CurrentTalk { get; set; }
        #endregion

        public IMPageViewModel(Chat.Interfaces.IChatHeadManager chatHeadManager, IEventAggregator ea)
        {
             this._ea = ea;

           ChatHeadManager = chatHeadManager;
             // This registers ExpandResume as the head manager's callback for expand requests.
             this.ChatHeadManager.ExpandHandleCallBack(this.ExpandResume);
             // A static event: each logout runs OnLogout, which clears the chat data.
             Renveto.ZPVIP.Commons.Passport.UserManager.OnLogout += OnLogout;
        }

        #region Event Handle

        public void OnLogout()
        {
            IMChatClearData.ClearChatData();
        }

        /// <summary>
        /// The managers are called in order (head, chat, input) before SelectChatEvent is
        /// published. A null userInfo throws at the first line.
        /// </summary>
        public void SelectCurrentTalk(ChatUserInfo userInfo)
        {
            this.CurrentTalk = userInfo.tTalk;

            ChatHeadManager.CurrentChatUser(userInfo);
            ChatManager.SelectTalk(this.CurrentTalk,userInfo.userName,userInfo.Header);
            ChatInputManager.CurrentChatUser(userInfo);
            
            this._ea.GetEvent<SelectChatEvent>().Publish(userInfo);
        }

        private void ExpandResume(bool expand)
        {
            this._isShowResume = !this._isShowResume;
        }
        #endregion

    }
}
