/*
 * Trace keys for app-wide events: the app-alive signal, generic window create, close and state
 * events, and clicks on the window's caption buttons.
 */
namespace Renveto.ZPVIP.Protocol.TraceKeys
{
    /// <summary>
    /// Values are const, so referencing assemblies embed them at compile time and pick up a change
    /// only when rebuilt.
    /// </summary>
    public class CommonTraceKeys
    {
        public const string XX = "";

        // 应用存活
        public const string COMMON_APP_ALIVE = "common_app_alive";

        // 窗口打开/创建 type:窗口类型
        public const string COMMON_WINDOW_CREATE = "common_window_create";

        public const string COMMON_WINDOW_CLOSE = "common_window_close";

        public const string COMMON_WINDOW_MAX_BTN_CLICK = "common_window_max_btn_click";

        public const string COMMON_WINDOW_CLONE_BTN_CLICK = "common_window_clone_btn_click";

        public const string COMMON_WINDOW_TOP_BTN_CLICK = "common_window_top_btn_click";


        public const string COMMON_WINDOW_MIN_BTN_CLICK = "common_window_min_btn_click";

        
        public const string COMMON_WINDOW_STATE = "common_window_state";
    }
}
