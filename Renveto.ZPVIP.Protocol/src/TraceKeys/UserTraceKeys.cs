/*
 * Trace keys for the login screens, login success and logout, followed by short logout-reason
 * strings.
 */
namespace Renveto.ZPVIP.Protocol.TraceKeys
{
    public class UserTraceKeys
    {
        // 登录加载页面显示
        public const string USER_LOGIN_LOADING_SHOW = "user_login_loading_show";

        // 登录成功
        public const string USER_LOGIN_SUCCESS = "user_login_success";

        // 登录窗口显示
        public const string USER_LOGIN_WINDOW_SHOW = "user_login_window_show";

        // 授权窗口展示
        public const string USER_LOGIN_OAUTH_SHOW = "user_login_oauth_show";


        // 退出原因
        public const string USER_LOGOUT = "user_logout";
        /// <summary>
        /// These five are PascalCase codes rather than snake_case keys, grouped under the
        /// logout-reason comment with USER_LOGOUT. Each names one reason, for example "Manual".
        /// </summary>
        public const string USER_LOGOUT_REASON_WEB_FAIL = "WebFail";
        public const string USER_LOGOUT_REASON_API_FAIL = "ApiFail";
        public const string USER_LOGOUT_REASON_IM_OFFLINE = "ImOffline";
        public const string USER_LOGOUT_REASON_MANUAL = "Manual";
        public const string USER_LOGOUT_REASON_NOT_AUTO_LOGIN = "NotAutoLogin";

    }
}
