/*
 * Defines the main window's tab identifiers and snake_case key names grouped by area in nested
 * static classes. Common and Setting hold the key names, and Res holds a WPF pack URI for a dialog
 * image.
 */
namespace Renveto.ZPVIP.Protocol
{
    public enum EnumMainWindowTab
    {
        /// <summary>
        /// This is the first member, so it has value 0 and is what an unset EnumMainWindowTab
        /// holds, such as AppInfo.CurrentTab before it is assigned. Members are numbered 0 to 6 in
        /// order, so inserting or reordering one shifts every later value.
        /// </summary>
        EnumMainTab_None,
        EnumMainTab_IM,
        EnumMainTab_WebIM,
        EnumMainTab_Job,
        EnumMainTab_User,
        EnumMainTab_Notify,
        EnumMainTab_Setting,
    }


    public static class AppConstantKeys
    {
        public static class Common
        {
            public const string LastShowAppIconDialogTipTime = "last_show_app_icon_dialog_tip_time";
        }

        public static class Setting
        {
            public const string IsInitDefaultSetData = "is_init_default_set_data";
            public const string IsAutoRun = "is_auto_run";
            public const string MainPanelControl = "main_panel_control";
            public const string IsSoundTip = "is_sound_tip";
            public const string IsSoundVisitor = "is_sound_visitor";
            public const string IsResumeTip = "is_resume_tip";
            public const string IsVisitorTip = "is_visitor_tip";
            public const string IsPushTip = "is_push_tip";
            public const string IsChatTip = "is_chat_tip";
            public const string VersionUpdateType = "version_update_type";
        }

        public static class Res
        {
            public const string AppDialogIconTip = @"pack://application:,,,/Res/Imgs/dialog_tip_user_appicon.png";
        }
    }

}
