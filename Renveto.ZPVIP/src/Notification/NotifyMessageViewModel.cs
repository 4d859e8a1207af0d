using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using ToastNotifications.Core;
using mode = Renveto.ZPVIP.Notification.Models;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Notification.Models;
using Renveto.ZPVIP.Notification.ViewModel;

namespace Renveto.ZPVIP.Notification
{
    /// <summary>
    /// 消息视图模型
    /// </summary>
    public class NotifyMessageViewModel : NotifyBaseViewModel, INotifyPropertyChanged
    {
        private NotifyMessageView _displayPart;
        private mode.NotifyMessageModel _NotifyInfo;
        private string _title;
        private string _content;

        public System.Windows.Input.ICommand CloseAction { get; set; }
        public System.Windows.Input.ICommand ClickAction { get; set; }

        /// <summary>
        /// The view is created once on first access and reused afterwards.
        /// </summary>
        public override NotificationDisplayPart DisplayPart => _displayPart ?? (_displayPart = new NotifyMessageView(this));

        public NotifyMessageViewModel(mode.NotifyMessageModel info, Action<NotifyMessageViewModel> closeAction, Action<NotifyMessageViewModel> clickAction, MessageOptions messageOptions)
          : base(info.Title, messageOptions)
        {
            NotifyInfo = info;

            Title = info.Title;
            Content = info.Content;

            // The commands pass this view model to the callbacks and ignore the command parameter.
            CloseAction = new RelayCommand(x => { closeAction.Invoke(this); });
            ClickAction = new RelayCommand(x => { clickAction.Invoke(this); });
        }

        public override NotifyMessageBase NotifyInfo
        {
            get => _NotifyInfo;
            set
            {
                // The cast throws if a different NotifyMessageBase subtype is assigned; this view
                // model only accepts NotifyMessageModel.
                _NotifyInfo = (NotifyMessageModel)value;
                OnPropertyChanged("NotifyInfo");
            }
        }


        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged("Title");
            }
        }

        public string Content
        {
            get => _content;
            set
            {
                _content = value;
                OnPropertyChanged("Content");
            }
        }
    }
}
