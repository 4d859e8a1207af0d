/*
 * Code-behind for the general settings page. It loads stored preferences from DBPublicModelManager
 * into checkboxes and radio buttons. Each change handler writes the new value back, shows a
 * "settings updated" toast and logs a trace event. Every handler first compares the control with
 * the stored value and returns when they match, so re-applying an unchanged state writes and logs
 * nothing. Auto-start is saved through SettingsManager, the other options through the key/value
 * store, and the update button hands off to UpdateManager.
 */
using System.Windows;
using System.Windows.Controls;
using WChatSDKLib;
using Renveto.ZPVIP.AutoUpdate;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.UserControls;
using Renveto.ZPVIP.Utils;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.ZPVIP.Main.Pages
{
    /// <summary>
    /// SettingNormalPage.xaml 的交互逻辑
    /// </summary>
    public partial class SettingNormalPage : BasePage
    {
        public SettingNormalPage()
        {
            InitializeComponent();
            // Loading runs before the visibility line below, because InitSetConfigData forces the
            // new-version tip to Visible and the constructor then overrides it.
            InitSetConfigData();
            //标题条拖动效果
            WindowUtils.DragMoveEnable(TitleRect);
            WindowUtils.DoubleClickToWindowMax(TitleRect);
            CurrentVersion_TB.Text = $"当前版本：{Utils.Utils.GetAppVersion()}";
            // This assignment comes last, so the tip is shown only when UpdateManager reports a
            // new version.
            NewVersionTip_SP.Visibility = UpdateManager.Config.IsNewVersion ? Visibility.Visible : Visibility.Collapsed;
        }

        private void InitSetConfigData()
        {
            // If these assignments raise the change handlers, the compare-and-return at the top of
            // each handler stops any write or toast during loading.
            IsAutoRun_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_auto_run");
            IsSoundTip_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_sound_tip");
            IsSoundVisitor_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_sound_visitor");
            IsVisitorTip_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_visitor_tip");
            IsResumeTip_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_resume_tip");
            IsPushTip_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_push_tip");
            IsChatTip_CB.IsChecked = DBPublicModelManager.GetInstance().BoolValueForKey("is_chat_tip");
            // Any stored value other than "min", including a missing one, selects the close
            // option.
            if (DBPublicModelManager.GetInstance().StringValuelForKey("main_panel_control") == "min")
                PanelControl_Min_RB.IsChecked = true;
            else
                PanelControl_Close_RB.IsChecked = true;
            // Any stored value other than "auto" selects manual updates.
            if (DBPublicModelManager.GetInstance().StringValuelForKey("version_update_type") == "auto")
            {
                VersionUpdate_Auto_RB.IsChecked = true;
            }
            else
            {
                VersionUpdate_Manual_RB.IsChecked = true;
            }
            NewVersionTip_SP.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Auto-start is not written to the store here. It is passed to
        /// SettingsManager.SetAutoStart. A null IsChecked would make the bool cast throw.
        /// </summary>
        private void AutoRun_CB_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox) sender;
            if (checkBox.IsChecked == DBPublicModelManager.GetInstance().BoolValueForKey("is_auto_run")) return;
            SettingsManager.SetAutoStart((bool) checkBox.IsChecked, false);
            MessageToastManager.ShowMessage("设置已更新！");
            if (checkBox.IsChecked == false)
            {
                ZLog.Log.Trace("auto_run_closed");
            }


        }
        private void SoundTip_CB_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.IsChecked == DBPublicModelManager.GetInstance().BoolValueForKey("is_sound_tip")) return;
            MessageToastManager.ShowMessage("设置已更新！");
            // The toast is shown before the save, so it appears even if the write fails.
            DBPublicModelManager.GetInstance().SetBoolValueForKey((bool)checkBox.IsChecked, "is_sound_tip");
            if (checkBox.IsChecked == false)
            {
                ZLog.Log.Trace("cancel_tip_sound");
            }
            else
            {
                ZLog.Log.Trace("open_tip_sound");
            }
        }
        /// <summary>
        /// One handler serves three checkboxes. The control's Name picks the store key and the
        /// trace name. A Name not listed here leaves both as empty strings.
        /// </summary>
        private void Switch_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            string key = "";
            string logSuffix = "";
            switch (checkBox.Name)
            {
                case "IsVisitorTip_CB":
                    key = "is_visitor_tip";
                    logSuffix = "visitor_tip";
                    break;
                case "IsResumeTip_CB":
                    key = "is_resume_tip";
                    logSuffix = "resume_tip";
                    break;
                case "IsSoundVisitor_CB":
                    key = "is_sound_visitor";
                    logSuffix = "visitor_sound";
                    break;
            }
            if (checkBox.IsChecked == DBPublicModelManager.GetInstance().BoolValueForKey(key)) return;
            MessageToastManager.ShowMessage("设置已更新！");
            DBPublicModelManager.GetInstance().SetBoolValueForKey((bool)checkBox.IsChecked, key);
            // The trace carries the new state as "1" for on and "0" for off, not as separate open
            // and cancel events.
            var isOpen = checkBox.IsChecked == true ? "1" : "0";
            ZLog.Log.Trace(logSuffix, isOpen);
        }
        private void PushTip_CB_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.IsChecked == DBPublicModelManager.GetInstance().BoolValueForKey("is_push_tip")) return;
            MessageToastManager.ShowMessage("设置已更新！");
            DBPublicModelManager.GetInstance().SetBoolValueForKey((bool)checkBox.IsChecked, "is_push_tip");
            if (checkBox.IsChecked == true)
            {
                ZLog.Log.Trace("open_new_sys__msg_tip");
            }
            else
            {
                ZLog.Log.Trace("cancel_new_sys_msg_tip");
            }
        }
        private void ChatTip_CB_Changed(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.IsChecked == DBPublicModelManager.GetInstance().BoolValueForKey("is_chat_tip")) return;
            MessageToastManager.ShowMessage("设置已更新！");
            DBPublicModelManager.GetInstance().SetBoolValueForKey((bool)checkBox.IsChecked, "is_chat_tip");
            if (checkBox.IsChecked == true)
            {
                ZLog.Log.Trace("open_new_msg_tip");
            }
            else
            {
                ZLog.Log.Trace("cancel_new_msg_tip");
            }
        }

        /// <summary>
        /// Only a real change saves and shows the toast. Only choosing "closed" is logged.
        /// </summary>
        private void PanelControl_RB_Checked(object sender, RoutedEventArgs e)
        {
            string type = DBPublicModelManager.GetInstance().StringValuelForKey("main_panel_control");
            if (((RadioButton)sender).Name == "PanelControl_Min_RB")
            {
                if (type == "min") return;
                DBPublicModelManager.GetInstance().SetStringValueForKey("min", "main_panel_control");
            }
            else
            {
                if (type == "closed") return;
                DBPublicModelManager.GetInstance().SetStringValueForKey("closed", "main_panel_control");
                ZLog.Log.Trace("close_main_window_selected");
            }
            MessageToastManager.ShowMessage("设置已更新！");
        }

        /// <summary>
        /// Both choices are logged only when the stored value actually changes, and the toast
        /// follows either one.
        /// </summary>
        private void VersionUpdate_RB_Checked(object sender, RoutedEventArgs e)
        {
            string type = DBPublicModelManager.GetInstance().StringValuelForKey("version_update_type");
            if (((RadioButton)sender).Name == "VersionUpdate_Auto_RB")
            {
                if (type == "auto") return;
                DBPublicModelManager.GetInstance().SetStringValueForKey("auto", "version_update_type");
                ZLog.Log.Trace("update_auto");
            }
            else
            {
                if (type == "manual") return;
                ZLog.Log.Trace("update_manual");
                DBPublicModelManager.GetInstance().SetStringValueForKey("manual", "version_update_type");
            }
            MessageToastManager.ShowMessage("设置已更新！");
        }
        /// <summary>
        /// This opens the update flow whatever the current update mode, then logs the click.
        /// </summary>
        private void Update_Click(object sender, RoutedEventArgs e)
        {
            UpdateManager.ShowUpdate(false);
            ZLog.Log.Trace("update_click");
        }
    }
}
