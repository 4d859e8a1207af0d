using System;
using Renveto.IMUILib.Chat.Interfaces;
using Prism.Events;
using Prism.Mvvm;
using Renveto.IMUILib.Events;
using Renveto.IMUILib.List.Models;
using Prism.Commands;
using System.Diagnostics;
using Renveto.IMUILib.Dependency;
using Renveto.IMUILib.Resume;
using Renveto.IMUILib.Resume.Utils;
using System.Text.RegularExpressions;
using System.Windows.Media;
using System.Windows;
using Renveto.IMUILib.Resume.tooltip;
using Renveto.IMUILib.Resume.Events;
using WChatCPPWarpLib.Bean;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.Chat.ViewModels
{
    [ExposeServices(ServiceLifetime.Singleton, typeof(IChatHeadManager))]
    public class IMChatHeadViewModel : BindableBase, IChatHeadManager, ITooltipContractView
    {
        public event AddEventHandle ExpandHandle;
        public DelegateCommand ResumeClickCommand { get; set; }


        private IEventAggregator _ea;
        TooltipEncryptData tooltipEncryptData;
        bool isLoadTip = false;
        bool _isExpand { get; set; }
        bool hasResume;
        string confusedResumeId;
        int userSex;
        string TAG = "IMChatHeadViewModel";



        public IMChatHeadViewModel(IEventAggregator ea)
        {
            ResumeClickCommand = new DelegateCommand(Expand);
            _ea = ea;
            BbResumeBlueVisible = Visibility.Collapsed;
            BbResumeGrayVisible = Visibility.Collapsed;
        }

        private void Expand()
        {
            _isExpand = !_isExpand;
            ExpandHandle?.Invoke(_isExpand);
            _ea.GetEvent<ExpandResumeEvent>().Publish(_isExpand);
            if (_isExpand)
            {
                Log.Trace("resume_module_open");
                BbResumeBlueVisible = Visibility.Visible;
                BbResumeGrayVisible = Visibility.Collapsed;
            }
            else
            {
                Log.Trace("resume_module_close");
                BbResumeBlueVisible = Visibility.Collapsed;
                BbResumeGrayVisible = Visibility.Visible;
            }
            Trace.WriteLine("Expand" + _isExpand);
            //点击展开，如果已经获取到数据，则需要通知展开列表填充数据，如果没有获取数据，则列表自己去加载
            if (isLoadTip)
            {
                var refreshArgs = new RefreshResumeArgs();
                refreshArgs.show = _isExpand;
                refreshArgs.hasResume = hasResume;
                refreshArgs.confusedResumeId = confusedResumeId;
                refreshArgs.sex = userSex;
                _ea.GetEvent<RefreshResumeEvent>().Publish(refreshArgs);
            }
        }
        public void CurrentChatUser(ChatUserInfo userInfo)
        {
            ImUser _user = userInfo.tTalk.OtherUser;
            Trace.WriteLine(TAG + "用户ID" + _user.Id);
            //清空状态
            isLoadTip = false;
            tooltipEncryptData?.Detach();
            tooltipEncryptData = new TooltipEncryptData(this);
            if (_user.Id != null)
            {
                tooltipEncryptData.LoadTooltipData(_user.Id, FonkeyStorage.Instance().GetFontkey());
            }

            if (_isExpand)
            {
                BbResumeBlueVisible = Visibility.Visible;
                BbResumeGrayVisible = Visibility.Collapsed;

            }
            else
            {
                BbResumeBlueVisible = Visibility.Collapsed;
                BbResumeGrayVisible = Visibility.Visible;
            }

        }
        public void ExpandHandleCallBack(AddEventHandle _ExpandHandle)
        {
            ExpandHandle = _ExpandHandle;
        }


        public string UserName
        {
            get { return username; }
            set
            {
                username = value;
                this.RaisePropertyChanged("UserName");
            }
        }
        public string UserInfo
        {
            get { return userinfo; }
            set
            {
                userinfo = value;
                this.RaisePropertyChanged("UserInfo");
            }
        }
        public string UserSexImage
        {
            get { return _UserSexImage; }
            set
            {
                _UserSexImage = value;
                RaisePropertyChanged("UserSexImage");
            }
        }
        public FontFamily SetInfoFontFamily
        {
            get { return _SetInfoFontFamily; }
            set
            {
                SetProperty<FontFamily>(ref _SetInfoFontFamily, value);
                _SetInfoFontFamily = value;
            }
        }
        public FontFamily SetNameFontFamily
        {
            get { return _SetNameFontFamily; }
            set
            {
                SetProperty<FontFamily>(ref _SetNameFontFamily, value);
                _SetNameFontFamily = value;
            }
        }
        public Visibility BbResumeGrayVisible
        {
            get { return _BbResumeGrayVisible; }
            set
            {
                SetProperty<Visibility>(ref _BbResumeGrayVisible, value);
            }
        }
        public Visibility BbResumeBlueVisible
        {
            get { return _BbResumeBlueVisible; }
            set
            {
                SetProperty<Visibility>(ref _BbResumeBlueVisible, value);
            }
        }
        private string username;
        private string userinfo;
        private string _UserSexImage;
        private FontFamily _SetInfoFontFamily;
        private FontFamily _SetNameFontFamily;

        private Visibility _BbResumeGrayVisible;
        private Visibility _BbResumeBlueVisible;

        public void OnTooltipCompleted(TooltipBean tooltipBean)
        {
            Trace.WriteLine(TAG + "对话框头部数据请求成功");
            string _fontsFile = tooltipBean.fontKey + ".ttf";
            var _userName = tooltipBean.trueName != null ? Regex.Unescape(Regex.Escape(tooltipBean.trueName).Replace("\\\\", "\\")) : "求职者";
            UserName = _userName;
            SetNameFontFamily = new FontFamily(new Uri(tooltipBean.fontPath), "./" + _fontsFile + "#Microsoft YaHei");

            if (!tooltipBean.hasResume)
            {
                Log.Trace("tooltip_without_resume");
                UserInfo = "对方已将简历设为不公开";
                SetInfoFontFamily = new FontFamily("宋体");
            }
            else
            {
                Log.Trace("tooltip_have_resume");
                if (tooltipBean.sex == 1)
                {
                    //男
                    UserSexImage = "pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/tooltip_sex_boy.png";
                }
                else
                {
                    UserSexImage = "pack://application:,,,/Renveto.IMUILib;component/Res/Imgs/tooltip_sex_girl.png";
                }
                string _age = (tooltipBean.ageText != null ? ZPEncryptUtil.EscapeString(tooltipBean.ageText) + "岁" : "");
                string _edu = (tooltipBean.education != null ? " · " + ZPEncryptUtil.EscapeString(tooltipBean.education) : "");
                string _experience = (tooltipBean.workYear != null ? " · " + ZPEncryptUtil.EscapeString(tooltipBean.workYear) : "");
                string _des = (tooltipBean.infoTitle != null ? " · 沟通：" + ZPEncryptUtil.EscapeString(tooltipBean.infoTitle) : "");
                UserInfo = _age + _edu + _experience + _des;
                SetInfoFontFamily = new FontFamily(new Uri(tooltipBean.fontPath), "./" + _fontsFile + "#Microsoft YaHei");
            }
            //填充数据到列表组件
            isLoadTip = true;
            hasResume = tooltipBean.hasResume;
            confusedResumeId = tooltipBean.confusedResumeId;
            userSex = tooltipBean.sex;

            if (_isExpand)
            {
                Trace.WriteLine(TAG + "简历展开情况，直接加载数据");
                var refreshArgs = new RefreshResumeArgs();
                refreshArgs.show = _isExpand;
                refreshArgs.hasResume = hasResume;
                refreshArgs.confusedResumeId = confusedResumeId;
                refreshArgs.sex = userSex;
                _ea.GetEvent<RefreshResumeEvent>().Publish(refreshArgs);
            }
        }
        public void OnTooltipError(int error, string errorMessage)
        {
            Trace.WriteLine(TAG + "对话框头部数据请求失败");
            UserName = "求职者";
        }

        public void ClearHeadData()
        {
            tooltipEncryptData?.Detach();
            _isExpand = false;
            UserName = null;
            UserSexImage = null;
            SetNameFontFamily = null;
            UserInfo = null;
            BbResumeBlueVisible = Visibility.Collapsed;
            BbResumeGrayVisible = Visibility.Collapsed;
        }
    }

}
