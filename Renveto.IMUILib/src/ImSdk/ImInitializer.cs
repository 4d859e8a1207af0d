/*
 * Sets up the IM SDK and connects it to the application's login, network, logging and user data
 * services. Init runs these steps in order: it installs the logger, initializes the SDK with a
 * config and an app context, and registers the custom message parsers so incoming payloads become
 * typed messages. It then starts the message notifier, registers the user data fetcher and
 * subscribes to logout events. The app context gives the SDK auth tokens, network status and the
 * traffic source. The fetcher turns server user lists into UserData, which is broadcast to the UI
 * and also returned through the SDK callback.
 */
namespace Renveto.IMUILib.ImSdk
{
    using System;
    using System.Collections.Generic;
    using Renveto.IMUILib.ImSdk.Helpers;
    using Renveto.IMUILib.ImSdk.Msgs.SysMsg;
    using Renveto.IMUILib.ImSdk.Tasks;
    using Renveto.ZPVIP.Commons.Passport;
    using Renveto.ZPVIP.Protocol;
    using Renveto.ZPVIP.ServerApi;
    using Renveto.ZPVIP.Utils;
    using ZENLELIA.Windows.ServerApi;
    using Renveto.IMUILib.ImSdk.Msgs;
    using Newtonsoft.Json;
    using WChatCPPWarpLib.Bean;
    using static WChatCPPWarpLib.Define;
    using WChatSDKLib.IM;
    using WChatSDKLib.IM.Interface;
    using WChatSDKLib.IM.IMRefer;
    using WChatSDKLib.IM.Msg;
    using WChatSDKLib.IM.UserInfoData;
    using WChatSDKLib.IM.Utils;
    using ZLog = Renveto.ZPVIP.Protocol.ZLog;

    public static class ImInitializer
    {
        public static bool IsNeedSwitchServerIntegrate { get; set; }

        public static void Init()
        {
            // The logger is set before the SDK is initialized, so anything the SDK logs from then
            // on goes through the application logger.
            ImLog.Logger = new ImLoggerPrinter();
            var config = new ImAppConfig(AppInfo.LocalDataPath("ImData"), "pcexe_cat", "1.5.3", "YOUR_IM_APP_KEY", false);
            ImSdkMgr.Get().Init(config, new MyImAppContext());
            RegMsgParsers();
            // The notifier registers on the SDK messenger, so this step comes after SDK
            // initialization.
            MsgNotifyHelper.Get().Init();
            InitUserData();
            ImSdkMgr.Instance.Account.LogoutEvents += OnImLogout;
        }

        private static void RegMsgParsers()
        {
            // Each type string is tied to its message class. ImZpSysMsg.UnPack checks the
            // "ZPPC_SysMsg" type again and ignores content that carries any other type.
            ImSdkMgr.Parser.RegMessageParser("ZPPC_SysMsg", typeof(ImZpSysMsg));
            ImSdkMgr.Parser.RegMessageParser("ZPPC_VideoMsg", typeof(ImVideoMsg));
            ImSdkMgr.Parser.RegMessageParser("ZPPC_CustomTip", typeof(ImCustomTipMsg));
        }

        private static void InitUserData()
        {
            // The fetcher receives the requested uids as one string and reports through callBack.
            // It passes true with the parsed list on success, and false with null when parsing
            // throws or the request fails.
            ImSdkMgr.UserDataMgr.RegFetcher((uids, callBack) =>
            {
                new IMDataListTask(uids).OnSuccess(response =>
                {
                    try
                    {
                        // A missing level in the response, such as null data or a null entry
                        // array, throws here, and the catch reports it as a failed fetch.
                        Imdatalist[] imDataList = Newtonsoft.Json.JsonConvert.DeserializeObject<IMDataListResponse>(response.Data).data.imDataList;
                        List<UserData> responseUserDatas = new List<UserData>();
                        for (int i = 0; i < imDataList.Length; i++)
                        {
                            var data = imDataList[i];
                            // Entries without a resumeShow section are skipped, so the returned
                            // list can hold fewer users than were requested.
                            if (data.resumeShow != null)
                            {
                                var model = UserDataHandle.resolveResumeshowToUserData(data);
                                responseUserDatas.Add(model);
                            }
                        }

                        // The broadcast goes through the UI thread because UserShareDataEvent
                        // creates a DispatcherTimer, which is bound to the dispatcher of the
                        // thread that creates it. The same list is then returned to the SDK
                        // through callBack.
                        Renveto.ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                        {
                            UserShareDataEvent.CreateInstance().addUserData(responseUserDatas);
                        });
                        callBack(true, responseUserDatas);
                    }
                    catch (Exception ex)
                    {
                        if (ex != null && ex.Message.Length > 0)
                        {
                            ZLog.Log.Debug(ex.Message);
                        }
                        callBack(false, null);
                    }
                }).OnFail(exception => { callBack(false, null); }).ExecPost();
            });
        }

        /// <summary>
        /// Kick-out and error logouts both report a login failure to the server API layer and are
        /// traced under different names. A logout by the user is only traced, and any other code is
        /// ignored.
        /// </summary>
        private static void OnImLogout(ImLogoutCode code)
        {
            switch (code)
            {
                case ImLogoutCode.ERR_CODE_KICKOUT:
                    {
                        ServerApiHelper.Factory().OnLoginFailure();
                        ZLog.Log.Trace("login_out_kitout");
                    }
                    break;
                case ImLogoutCode.ERR_CODE_ERROR:
                    {
                        ServerApiHelper.Factory().OnLoginFailure();
                        ZLog.Log.Trace("login_out_other");
                    }
                    break;
                case ImLogoutCode.ERR_CODE_USER_LOGOUT:
                    {
                        ZLog.Log.Trace("login_out_userself");
                        break;
                    }
            }
        }

        /// <summary>
        /// Gives the SDK access to app services. Network changes raised by the watchdog are
        /// forwarded to the listener the SDK set most recently, and they are dropped until a
        /// listener has been set.
        /// </summary>
        private class MyImAppContext : IImAppContext
        {
            private readonly NetStatusWatchDog netStatusWatchDog;
            private INetAvailableListener _listener;

            public MyImAppContext()
            {
                netStatusWatchDog = new NetStatusWatchDog(1000);
                netStatusWatchDog.NetAvailableChangedEvents += OnNetAvailableChanged;
            }

            private void OnNetAvailableChanged(bool available)
            {
                _listener?.OnNetAvailableChanged(available);
            }

            /// <summary>
            /// On success, builds the auth info from the current passport UID, this device's id and
            /// the returned token. On failure, the callback receives null.
            /// </summary>
            public void FetchImToken(ImAppContextHelper.ImAuthCb cb)
            {
                new GetImTokenTask().OnSuccess(response =>
                {
                    ImLog.D($"GetImTokenTask Succeed:{response}");
                    var uid = UserManager.Passport.UID;
                    var deviceId = DeviceIdUtils.Instance.DeviceId;
                    var token = response.Data.token;
                    var imUser = new ImUser(uid, (int)UserSource.RENVETO);
                    var auth = new ImAuthInfo(imUser, deviceId, token);
                    cb.Invoke(auth);
                }).OnFail(exception =>
                {
                    ImLog.D($"GetImTokenTask Failure:{exception}");
                    cb.Invoke(null);
                }).ExecGet();
            }

            public bool IsNetAvailable()
            {
                return NetworkUtils.IsConnected();
            }

            public ServerType GetServerType()
            {
                // The server type is fixed to online and does not depend on any setting.
                return ServerType.ONLINE;
            }

            public void SetNetAvailableListener(INetAvailableListener listener)
            {
                _listener = listener;
            }

            public FlowSource getDefaultFlowSource()
            {
                return new FlowSource()
                {
                    channel_id = ChanelUtils.GetAppChanel(),
                    product_id = Renveto.ZPVIP.Utils.Utils.GetAppRootNameSpace(),
                    IMEI = DeviceIdUtils.Instance.DeviceId,
                    IMEI_extend = ""
                };
            }
        }

        /// <summary>
        /// Passes SDK log levels on to the app logger. When onlyConsole is true it calls the ErrorN
        /// and DebugN variants.
        /// </summary>
        private class ImLoggerPrinter : IImLogger
        {
            public void E(string msg, string tag = "", bool onlyConsole = false)
            {
                if (onlyConsole)
                {
                    ZLog.Log.ErrorN(msg, tag);
                }
                else
                {
                    ZLog.Log.Error(msg, tag);
                }
            }

            public void D(string msg, string tag = "", bool onlyConsole = false)
            {
                if (onlyConsole)
                {
                    ZLog.Log.DebugN(msg, tag);
                }
                else
                {
                    ZLog.Log.Debug(msg, tag);
                }
            }
        }
    }
}
