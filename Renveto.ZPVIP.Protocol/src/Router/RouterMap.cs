/*
 * Route URI strings under the zpvip scheme, grouped by comment into main-window pages, system
 * messages, log upload, logout, IM and settings. IRouterManager.RouterHandler takes strings of
 * this form as its uri.
 */
namespace Renveto.ZPVIP.Protocol.Router
{
    /// <summary>
    /// 路由相关接口
    /// </summary>
    public class RouterMap
    {
        // 主界面路由
        public const string MAIN = "zpvip://native/main";
        public const string MAIN_SETTING = "zpvip://native/main/settings";
        public const string MAIN_IM = "zpvip://native/main/im";
        public const string MAIN_NOTIFY = "zpvip://native/main/notify";
        public const string MAIN_JOB = "zpvip://native/main/job";
        /// <summary>
        /// examinejob and undisplayjob sit directly under main as siblings of job, not beneath
        /// main/job, so a prefix match on MAIN_JOB does not cover them.
        /// </summary>
        public const string MAIN_JOB_EXAMINE = "zpvip://native/main/examinejob";// 职位管理-待审核职位
        public const string MAIN_JOB_UNDISPLAY = "zpvip://native/main/undisplayjob";// 职位管理-未展示职位
        public const string MAIN_USER = "zpvip://native/main/user";
        /// <summary>
        /// This is MAIN_NOTIFY's path with a query string added, so an exact string comparison
        /// treats the two as different routes. Only a handler that parses the query sees
        /// data=SelectUnRead.
        /// </summary>
        public const string MAIN_NOTIFY_SELECTUNREAD = "zpvip://native/main/notify?data=SelectUnRead";// 系统消息-点击未读系消

        // notify 系统消息通知
        public const string SYSTEM_MESSAGE_NOTIFY = "zpvip://sysmsg";

        // 问题反馈相关
        public const string ZLOG_UPLOAD_LOG = @"zpvip://zlog/uploadLog";
        public const string ZLOG_UPLOAD_TRACE = @"zpvip://zlog/uploadTrace";

        // 登出相关
        public const string USER_LOGOUT_FOR_INVALID = @"zpvip://user/logoutForInvalid";
        public const string USER_LOGOUT = @"zpvip://user/logout";

        // im相关
        public const string IM_NOTIFY = @"zpvip://im/notify";

        //设置相关
        public const string SETTINGS_STARTUP_RESET_REGISTRY = @"zpvip://settings/startup/resetRegistry";

    }
}
