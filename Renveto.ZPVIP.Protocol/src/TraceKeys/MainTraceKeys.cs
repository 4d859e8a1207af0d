/*
 * Trace keys for main-window events: creation of the main and launch windows, clicks on the
 * avatar, the banner and each navigation tab, and a startup-setting failure.
 */
namespace Renveto.ZPVIP.Protocol.TraceKeys
{
    /// <summary>
    /// Most values start with main_; the avatar and startup-failure keys do not, so a filter on the
    /// main_ prefix leaves those two out.
    /// </summary>
    public class MainTraceKeys
    {
        // 主窗口创建
        public const string MAIN_MAIN_WINDOW_CREATE = "main_main_window_create";

        // 头像点击 
        public const string MIAN_TAB_AVATAR_CLICK = "mian_tab_avatar_click";

        // 横幅区域点击 
        public const string MAIN_TAB_HENGXING_CLICK = "main_tab_hengxing_click";

        // 设置点击 点击
        public const string MAIN_TAB_SETTINGS_CLICK = "main_tab_settings_click";

        // 系统消息点击
        public const string MAIN_TAB_SYS_MSG_CLICK = "main_tab_sys_msg_click";

        // 职位管理点击
        public const string MAIN_TAB_JOB_MGR_CLICK = "main_tab_job_mgr_click";

        // 聊天点击
        public const string MAIN_TAB_IM_CLICK = "main_tab_im_click";

        // 简历点击
        public const string MAIN_TAB_RESUME_CLICK = "main_tab_resume_click";

        // 走马灯打开 
        public const string MAIN_LAUNCH_WINDOW_CREATE = "main_launch_window_create";

        // 启动设置失败 
        public const string SETTINGS_STARTUP_FAILURE = "settings_startup_failure";

        
    }
}
