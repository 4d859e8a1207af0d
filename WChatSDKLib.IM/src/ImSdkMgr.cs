/*
 * Provides the IM SDK entry point as one lazily created manager that owns the native WChatCpp
 * instance and the logic objects behind each public API. Init must run before the instance API
 * properties are read. It sets up native logging, initializes the native SDK from the config,
 * builds each logic object and then raises the init flag. Chat, Messenger, Command, Contact,
 * Request, Account and LinkMgr each call CheckInit and throw ImUnInitError until that flag is set.
 * Parser, UserDataMgr and ReferMgr are static and hand out their own singletons without any init
 * check.
 */
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.Errors;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.IMRefer;
using WChatSDKLib.IM.UserInfoData;
using WChatSDKLib.IM.Utils;
using System;

namespace WChatSDKLib.IM
{
    /// <summary>
    /// IM SDK 管理器
    /// </summary>
    public class ImSdkMgr
    {
        /// <summary>
        /// Assigned only inside Get, and only while still null, so every caller shares one native
        /// instance and one set of logic objects.
        /// </summary>
        private static ImSdkMgr _mgr = null;

        private static readonly object SLock = new object();

        private const string TAG = "ImSdkMgr";

        private const string TAG_CPP = "ImSdkMgr_CPP";

        /// <summary>
        /// 判断是否到初始化了
        /// </summary>
        private readonly AtomicBool _isInit = new AtomicBool();

        /// <summary>
        /// 登录逻辑
        /// </summary>
        private ImLoginLogic _loginLogic;

        /// <summary>
        /// 连接逻辑
        /// </summary>
        private ILinkApi _linkLogic;

        /// <summary>
        /// 聊天逻辑
        /// </summary>
        private ImChatLogic _chatLogic;

        /// <summary>
        /// 消息逻辑
        /// </summary>
        private ImMessengerLogic _messengerLogic;

        /// <summary>
        /// 指令逻辑
        /// </summary>
        private ImCommandLogic _commandLogic;

        /// <summary>
        /// 联系人逻辑
        /// </summary>
        private ImContactLogic _contactLogic;

        private IImAppContext _appContext;

        private IRequestApi _request;


        /// <summary>
        /// CPP SDK
        /// </summary>
        private readonly WChatCpp _wChat;

        /// <summary>
        /// Private so Get is the only way to obtain the manager; the native wrapper is created
        /// here, but nothing is initialized until Init.
        /// </summary>
        private ImSdkMgr()
        {
            _wChat = new WChatCpp();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="config">配置</param>
        /// <param name="appContext">应用上下文</param>
        public void Init(ImAppConfig config, IImAppContext appContext)
        {
            // Both arguments are checked before the init flag, so a null argument throws even when
            // the manager is already initialized.
            if (config == null)
                throw new ArgumentNullException(nameof(config));

            if (appContext == null)
                throw new ArgumentNullException(nameof(appContext));

            // Only the first call takes effect; later calls log an error and keep the earlier
            // config and app context.
            if (!_isInit.Get())
            {
                _appContext = appContext;
                // The log callback is registered before the native Init call, so output the native
                // side sends through it reaches ImLog under the ImSdkMgr_CPP tag.
                _wChat.SetLogger(OnCppLoggerPrint);
                _wChat.Init(config.AppDataDir, config.AppName, config.AppVersion, config.AppId, config.IsCloseLog);
                _loginLogic = new ImLoginLogic();
                _linkLogic = new ImLinkLogic();
                _chatLogic = new ImChatLogic();
                _messengerLogic = new ImMessengerLogic();
                _commandLogic = new ImCommandLogic();
                _contactLogic = new ImContactLogic();
                _request = new ImCommRequestLogic();
                // The flag is set once the logic objects exist, so a reader that passes CheckInit
                // gets a service.
                _isInit.Set(true);
            }
            else
            {
                ImLog.E("Already Init !!!");
            }
        }

        private void OnCppLoggerPrint(string msg)
        {
            ImLog.D(msg, TAG_CPP);
        }


        internal IImAppContext AppContext => _appContext;

        /// <summary>
        /// CPP SDK
        /// </summary>
        internal WChatCpp WChat => _wChat;

        internal ImLoginLogic LoginLogic => _loginLogic;

        /// <summary>
        /// This and IsLoginSucceed read the login logic without CheckInit, so _loginLogic is still
        /// null before Init; callers must initialize first.
        /// </summary>
        public ImUser CurUser => _loginLogic.CurAuthInfo.User;

        /// <summary>
        /// 登录成功
        /// </summary>
        public bool IsLoginSucceed => _loginLogic.Status == ImLoginLogic.LoginStatus.LoginSucceed;

        /// <summary>
        /// 获取一个单例
        /// </summary>
        /// <returns></returns>
        public static ImSdkMgr Get()
        {
            // Double-checked locking: the outer test skips SLock once the instance exists, and the
            // inner test stops two racing first callers from each creating a manager.
            if (_mgr == null)
            {
                lock (SLock)
                {
                    if (_mgr == null)
                    {
                        _mgr = new ImSdkMgr();
                    }
                }
            }

            return _mgr;
        }

        /// <summary>
        /// 聊天相关API
        /// </summary>
        public IChatApi Chat
        {
            get
            {
                CheckInit();
                return _chatLogic;
            }
        }

        /// <summary>
        /// 消息相关API
        /// </summary>
        public IMessengerApi Messenger
        {
            get
            {
                CheckInit();
                return _messengerLogic;
            }
        }

        /// <summary>
        /// 命令相关API
        /// </summary>
        public ICommandApi Command
        {
            get
            {
                CheckInit();
                return _commandLogic;
            }
        }

        /// <summary>
        /// 联系人相关
        /// </summary>
        public IContactApi Contact
        {
            get
            {
                CheckInit();
                return _contactLogic;
            }
        }

        public IRequestApi Request
        {
            get
            {
                CheckInit();
                return _request;
            }
        }
        //解析相关
        public static ImParserApi Parser
        {
            get
            {
                // Static and unguarded, so it is usable before Init and returns whatever
                // ImParserLogic.Get gives.
                return ImParserLogic.Get();
            }
        }
        //UserDataManager
        public static IUserDataApi UserDataMgr
        {
            get
            {
                return UserDataManager.CreateInstance();
            }
        }
        public static ImReferApi ReferMgr
        {
            get
            {
                return IMReferManager.CreateInstance();
            }
        }

        /// <summary>
        /// 单例
        /// </summary>
        public static ImSdkMgr Instance => Get();

        /// <summary>
        /// 检查初始化
        /// </summary>
        private void CheckInit()
        {
            // Reached from Chat, Messenger, Command, Contact, Request, Account and LinkMgr, which
            // all fail here until Init has set the flag.
            if (!_isInit.Get())
                throw new ImUnInitError();
        }

        private void LogD(string msg)
        {
            ImLog.D(msg, tag: TAG);
        }

        private void LogE(string msg)
        {
            ImLog.E(msg, tag: TAG);
        }

        /// <summary>
        /// 用户登录相关API
        /// </summary>
        public IAccountApi Account
        {
            get
            {
                CheckInit();
                // The same login logic object also backs CurUser and IsLoginSucceed; here it is
                // exposed through IAccountApi.
                return _loginLogic;
            }
        }

        /// <summary>
        /// 长连相关API
        /// </summary>
        public ILinkApi LinkMgr
        {
            get
            {
                CheckInit();
                return _linkLogic;
            }
        }

    }
}
