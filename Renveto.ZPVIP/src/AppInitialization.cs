/*
 * Runs the app's startup sequence and the work that follows login. OnAppStartup, called from
 * App.OnStartup, brings up logging first, then the remaining subsystems and the global exception
 * handlers. It also starts a heartbeat trace that repeats every three minutes. Each LoginResult
 * opens the private DB for the user or a shared one. A successful login also starts position data,
 * IM login and system messages, and may show a tip about the tray icon. The tip's last-shown time
 * is kept in the public DB.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using WChatSDKLib.IM;
using Renveto.IMUILib.ImSdk;
using Renveto.IMUILib.position;
using Renveto.IMUILib.Resume.tooltip.Remote;
using Renveto.IMUILib.SystemMsgr;
using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Notification;
using Renveto.ZPVIP.Picture.ZPImage.Utils;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Protocol.ZLog;
using Renveto.ZPVIP.Router;
using Renveto.ZPVIP.Store;
using Renveto.ZPVIP.UserControls.Alert;
using Renveto.ZPVIP.Utils;
using Renveto.ZPVIP.Web;
using Renveto.ZPVIP.ZLogDataServices;

namespace Renveto.ZPVIP
{
    public class AppInitialization
    {
        private const int ALIVE_HEARTBEAT_TIME = 180000;

        private const string AppIconTipTimeKey = "last_show_app_icon_dialog_tip_time";

        /// <summary>
        /// Stored under AppIconTipTimeKey in place of a time when the user ticks the never-show
        /// box; IsShowAppIconTip checks for it before parsing a number.
        /// </summary>
        private const string AppIconTipNeverShow = "===";

        private static readonly PerformanceTimer Timer = new PerformanceTimer();

        private readonly App _app;

        public AppInitialization(App app)
        {
            _app = app;
            OnAppCreate();
        }

        private void OnAppCreate()
        {
        }

        public void OnAppStartup()
        {
            // Logging is initialised first so that every later step, including the ZPLog.D call
            // below, has a ZLog instance to write to.
            ZLogInitialiser.Init();
            ImInitializer.Init();
            // Subscribed during startup so that OnLoginResult runs for each login result raised
            // afterwards.
            UserManager.LoginResult += OnLoginResult;
            ZPStore.ApplicationName = Assembly.GetEntryAssembly()?.GetName().Name;
            ZPStore.EnsureInitialized();
            InitDefaultSetData();
            RouterManager.init();
            CefHelper.init(_app);
            ZPLog.D("app start");
            ZPNoticationManager.Initialized(true);
            FontLib.Init();
            ZPImageConfig.Init(ZPImageConfig.DefaultImgPath, ZPImageConfig.DefaultLimitSize, ZPImageConfig.DefaultCacheSize);
            // Clearing these default gestures stops keys such as Backspace and Alt+Left or
            // Alt+Right from navigating back or forward in navigation hosts.
            NavigationCommands.BrowseBack.InputGestures.Clear();
            NavigationCommands.BrowseForward.InputGestures.Clear();
            ExceptionHandler.Init();
            // First alive trace, sent with a duration of "0"; the timed traces in TraceAppAlive
            // send real durations.
            Log.Trace("common_app_alive", "0", UserManager.Passport.UID);
            Timer.Start();
            TraceAppAlive();
        }

        /// <summary>
        /// Writes the default settings on the first start only; the flag keeps them from being
        /// applied again over the user's choices. is_auto_run is left to SettingsManager.
        /// </summary>
        private static void InitDefaultSetData()
        {
            var store = DBPublicModelManager.GetInstance();
            if (store.BoolValueForKey(AppConstantKeys.Setting.IsInitDefaultSetData))
            {
                return;
            }
            foreach (var key in new[] { AppConstantKeys.Setting.IsChatTip, AppConstantKeys.Setting.IsPushTip, AppConstantKeys.Setting.IsResumeTip,
                AppConstantKeys.Setting.IsVisitorTip, AppConstantKeys.Setting.IsSoundTip, AppConstantKeys.Setting.IsSoundVisitor })
            {
                store.SetBoolValueForKey(true, key);
            }
            store.SetStringValueForKey("auto", AppConstantKeys.Setting.VersionUpdateType);
            store.SetStringValueForKey("closed", AppConstantKeys.Setting.MainPanelControl);
            // The flag is written last, so if an earlier write throws, the defaults are applied
            // again on the next start.
            store.SetBoolValueForKey(true, AppConstantKeys.Setting.IsInitDefaultSetData);
        }

        /// <summary>
        /// Schedules one alive trace and one window-state trace after ALIVE_HEARTBEAT_TIME, then
        /// re-arms itself from inside the callback, so the heartbeat continues while the process
        /// lives. A failure reading the window state is ignored and does not break the chain.
        /// </summary>
        private void TraceAppAlive()
        {
            Utils.Utils.InvokeDelay(() =>
            {
                Log.Trace("common_app_alive", UserManager.Timer.Duration().ToString(), UserManager.Passport.UID, Timer.Duration().ToString());
                try
                {
                    var windowState = AppWindowsStateUtils.getAppWindowsState();
                    Log.Trace("common_window_state", windowState, DateUtil.CurrentTimeMillis().ToString());
                }
                catch
                {
                }
                TraceAppAlive();
            }, ALIVE_HEARTBEAT_TIME);
        }

        private void OnLoginResult(bool isSucceed)
        {
            if (isSucceed)
            {
                // The private DB is named per user by UID. A failed login opens a shared
                // "zenlelia_no_login" DB instead.
                DBUtils.InitPrivateDB(UserManager.Passport.UID, "zenlelia_private_db");
                OnLoginSucceed();
                return;
            }
            DBUtils.InitPrivateDB("zenlelia_no_login", "zenlelia_private_db");
        }

        private void OnLoginSucceed()
        {
            // Runs after the private DB for the UID is open, in this order: position data, IM
            // account login, system messages, notification manager, then the delayed tip check.
            PositionDataSource.Instance().Init();
            ImSdkMgr.Get().Account.Login();
            Log.Debug("OnLoginSucceed", "notify");
            SystemMessageManager.GetInstance().Init();
            ZPNoticationManager.Initialized(false);
            CheckAppIconTipShow();
        }

        /// <summary>
        /// Waits two seconds after login, then shows the dialog on the UI thread if
        /// IsShowAppIconTip allows. Ticking the box stores the never-show marker; any other result
        /// stores the current time in milliseconds.
        /// </summary>
        private static async void CheckAppIconTipShow()
        {
            await Task.Delay(2000);
            if (IsShowAppIconTip())
            {
                Utils.Utils.InvokeOnUIThread(() =>
                {
                    Dialog.ShowImgDialog("将招才猫桌面版拖拽到托盘区，接收新消息更及时！",
                        new Uri("pack://application:,,,/Res/Imgs/dialog_tip_user_appicon.png"),
                        "不再提示",
                        "我知道了",
                        checkResult =>
                        {
                            if (checkResult == true)
                            {
                                DBPublicModelManager.GetInstance().SetStringValueForKey(AppIconTipNeverShow, AppIconTipTimeKey);
                                return;
                            }
                            DBPublicModelManager.GetInstance().SetStringValueForKey(DateUtil.CurrentTimeMillis().ToString(), AppIconTipTimeKey);
                        },
                        null);
                });
            }
        }

        /// <summary>
        /// Returns true when no time is stored or the stored time is more than 30 whole days old.
        /// Returns false for the never-show marker, a recent time, or a value that fails to parse
        /// (the error is logged). Example: a time 31 days ago gives elapsed.Days 31, so the tip
        /// shows; 30 days and 23 hours gives 30, so it does not.
        /// </summary>
        private static bool IsShowAppIconTip()
        {
            try
            {
                var lastShowTime = DBPublicModelManager.GetInstance().StringValuelForKey(AppIconTipTimeKey);
                if (string.IsNullOrEmpty(lastShowTime))
                {
                    return true;
                }
                if (string.Equals(lastShowTime, AppIconTipNeverShow))
                {
                    return false;
                }
                var lastShowDate = DateUtil.From(Convert.ToInt64(lastShowTime));
                var elapsed = DateTime.Now - lastShowDate;
                if (elapsed.Days > 30)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
            return false;
        }
    }
}
