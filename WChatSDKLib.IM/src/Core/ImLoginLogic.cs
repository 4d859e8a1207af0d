/*
 * Drives the IM login state machine. Login starts an attempt only from None or LoginFailure, and
 * queues a LoginTask on the shared worker pool. That task fetches a token from the app context and
 * calls the native WChat login. The native result comes back to DoLoginFinish, which either marks
 * success and raises LoginSucceedEvents, or marks failure and retries after a delay until the
 * retry counter passes its limit, then logs out. Public entry points and the finish callback all
 * take the static SLock, so status changes, retry counting and task queueing run one caller at a
 * time. Monitor locks are reentrant, so nested calls such as LoginForce to Login or ReTryLogin to
 * Logout don't block themselves.
 */
using System;
using System.Security.AccessControl;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core
{
    // 登录逻辑
    class ImLoginLogic : IAccountApi
    {
        private const string TAG = "ImLoginLogic";

        // 最大重试次数
        private const int MAX_LOGIN_RETRY_COUNT = 3;

        #region api

        internal LoginStatus Status
        {
            get => _status.Status;
            // The log line reads the old value through the getter before writing, so each change
            // is logged as an old/new pair.
            private set
            {
                LogD("LoginStatus Changed old/new=" + _status.Status + "/" + value);
                _status.Status = value;
            }
        }

        internal ImAuthInfo CurAuthInfo
        {
            get => _auth.AuthInfo;
            private set => _auth.AuthInfo = value;
        }

        public void Login()
        {
            lock (SLock)
            {
                // DoLogin and LoginSucceed fall to the default branch and are ignored, so repeated
                // calls start nothing while an attempt is queued or after success. Only
                // LoginForce, Logout or a failure returns the state to a startable value.
                switch (Status)
                {
                    case LoginStatus.None:
                    case LoginStatus.LoginFailure:
                        // Resets the retry counter so a user-started login gets the full retry
                        // budget again.
                        CleanTaskAndRetryCount();
                        DoLogin(false);
                        break;
                    default:
                        break;
                }
            }
        }

        private WChatCpp WChat => ImSdkMgr.Get().WChat;

        public void Logout(ImLogoutCode code)
        {
            lock (SLock)
            {
                LogD("Logout->" + code);
                // Resets the retry counter and passes the LoginTask tag to the worker pool's
                // RemoveIfNotRun before the status goes back to None.
                CleanTaskAndRetryCount();
                Status = LoginStatus.None;
                // Native cleanup runs first, then LogoutEvents subscribers get the code, all while
                // SLock is held.
                NotifyLogout(code);
            }
        }

        public void Logout()
        {
            LogD("Logout for user");
            Logout(ImLogoutCode.ERR_CODE_USER_LOGOUT);
        }

        public void LoginForce()
        {
            lock (SLock)
            {
                LogD("LoginForce");
                // Tears down the native session through _HandleLogout without raising
                // LogoutEvents. With the status forced to None, the following Login always takes
                // its start branch, even if a login was in progress or had succeeded.
                Status = LoginStatus.None;
                _HandleLogout();
                Login();
            }
        }

        public event AccountHelper.OnLoginSucceed LoginSucceedEvents;
        public event AccountHelper.OnLogout LogoutEvents;

        #endregion

        #region logic

        private void ReTryLogin()
        {
            // Trace: the first failure makes this 1 and retries, and so do 2 and 3; the fourth
            // makes it 4, which is over MAX_LOGIN_RETRY_COUNT.
            int curRetryCount = _mReTryCount.IncAndGet();
            if (curRetryCount > MAX_LOGIN_RETRY_COUNT)
            {
                LogD("ReTryLogin over the max_retry_count count=" + curRetryCount);
                // Logout sets the status to None, which lets a later Login start again. The
                // counter reset below repeats the one Logout already did.
                Logout(ImLogoutCode.ERR_CODE_ERROR);
                CleanTaskAndRetryCount();
                return;
            }
            LogD("ReTryLogin curCount:" + curRetryCount);
            // Delayed retry: DoLogin(true) queues the task with a delay argument of 800 instead of
            // 0.
            DoLogin(true);
        }

        // 清空任务队列+重试次数
        private void CleanTaskAndRetryCount()
        {
            _mReTryCount.SetValue(0);
            ImWorkerPool.Get().RemoveIfNotRun(LoginTask.Tag);
        }

        // 后台统一任务队列登录
        private void DoLogin(bool isDelay)
        {
            LogD("DoLogin isDelay=" + isDelay);
            // The status becomes DoLogin before the task is queued, so a Login call arriving in
            // between is ignored by the switch in Login.
            Status = LoginStatus.DoLogin;
            if (isDelay)
            {
                ImWorkerPool.Get().RunTask(new LoginTask(this), 800, LoginTask.Tag);
            }
            else
            {
                ImWorkerPool.Get().RunTask(new LoginTask(this), 0, LoginTask.Tag);
            }
        }

        /// <summary>
        /// Reached from the LoginTask callbacks rather than from a public call, so it takes SLock
        /// itself. errMsg is "code#msg" from the native login, or "token Error" when the token was
        /// rejected.
        /// </summary>
        private void DoLoginFinish(bool ret, string errMsg = "")
        {
            lock (SLock)
            {
                LogD("DoLoginFinish Result=" + ret + ";;msg=" + errMsg);
                if (ret)
                {
                    Status = LoginStatus.LoginSucceed;
                    CleanTaskAndRetryCount();
                    NotifyLoginSucceed();
                }
                else
                {
                    // LoginFailure is held only briefly here: ReTryLogin either sets DoLogin again
                    // or reaches Logout, which sets None.
                    Status = LoginStatus.LoginFailure;
                    LogE("login Failure:" + errMsg);
                    ReTryLogin();
                }
            }
        }

        private void NotifyLoginSucceed()
        {
            LogD("NotifyLoginSucceed");
            // Internal handling and the event sit in separate try blocks, so a throwing handler
            // doesn't stop subscribers from being notified, and no exception reaches
            // DoLoginFinish.
            try
            {
                _HandleLoginSucceed();
            }
            catch (Exception e)
            {
                LogE($"{e}");
            }

            try
            {
                LoginSucceedEvents?.Invoke(); // 旁观者
            }
            catch (Exception e)
            {
                LogE($"{e}");
            }
        }

        private void NotifyLogout(ImLogoutCode code)
        {
            LogD("NotifyLogout:" + code);
            // 自己处理登录后续事件
            try
            {
                _HandleLogout();
            }
            catch (Exception e)
            {
                LogE(e.ToString());
            }

            try
            {
                LogoutEvents?.Invoke(code);
            }
            catch (Exception e)
            {
                LogE(e.ToString());
            }
        }

        // 自己处理登录后续事件
        private void _HandleLoginSucceed()
        {
        }

        private void _HandleLogout()
        {
            LogD("_HandleLogout");
            // Used both by Logout and by LoginForce before a fresh login.
            WChat.Cleanup();
        }

        private readonly AtomicNumber _mReTryCount = new AtomicNumber(0);

        internal enum LoginStatus
        {
            None,
            DoLogin,
            LoginSucceed,
            LoginFailure
        }

        /// <summary>
        /// Guards reads and writes of the status with a lock. The lock object is static, so every
        /// SafeLoginStatus instance shares it.
        /// </summary>
        private class SafeLoginStatus
        {
            private LoginStatus _status;

            private static readonly object SLoginStatusLock = new object();
            public LoginStatus Status
            {
                get
                {
                    lock (SLoginStatusLock)
                    {
                        return _status;
                    }
                }

                set
                {
                    lock (SLoginStatusLock)
                    {
                        _status = value;
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the auth info stored by LoginTask. Only the reference assignment is
        /// guarded, not the fields of the ImAuthInfo object.
        /// </summary>
        private class SafeAuthInfo
        {
            private ImAuthInfo _authInfo;

            private static readonly object SAuthInfoLock = new object();
            public ImAuthInfo AuthInfo
            {
                get
                {
                    lock (SAuthInfoLock)
                    {
                        return _authInfo;
                    }
                }

                set
                {
                    lock (SAuthInfoLock)
                    {
                        _authInfo = value;
                    }
                }
            }
        }

        private readonly SafeLoginStatus _status = new SafeLoginStatus();
        private readonly SafeAuthInfo _auth = new SafeAuthInfo();

        #endregion

        #region common

        /// <summary>
        /// Static, so every ImLoginLogic instance shares this one lock.
        /// </summary>
        private static readonly object SLock = new object();

        private static void LogD(string msg)
        {
            ImLog.D(msg, TAG);
        }

        private static void LogE(string msg)
        {
            ImLog.E(msg, TAG);
        }

        private class LoginTask : IRunner
        {
            private readonly ImLoginLogic _logic;

            public const string Tag = "LoginTask";

            public LoginTask(ImLoginLogic logic)
            {
                this._logic = logic;
            }

            public void Run()
            {
                // The token callback decides the outcome. A null info, or one whose Check() fails,
                // ends the attempt as a failure and goes through the retry path without calling
                // the native login.
                ImSdkMgr.Instance.AppContext.FetchImToken(info =>
                {
                    if (info == null || !info.Check())
                    {
                        LogE($"FetchImToken imToken error!!!");
                        _logic.DoLoginFinish(false, "token Error");
                        return;
                    }

                    // Stored before the native login is called, so CurAuthInfo holds the latest
                    // accepted token even if that login later fails.
                    _logic.CurAuthInfo = info;
                    LogD("Login CurAuth=>" + info);
                    // The native session is configured before Login is called on it: server type
                    // from the app context, no HTTP extend flag, and network marked available.
                    _logic.WChat
                        .SetServerType(ImSdkMgr.Instance.AppContext.GetServerType())
                        .SetHttpExtendFlag(HttpExtendFlag.EXTEND_FLAG_NONE)
                        .SetNetworkStatus(true);
                    _logic.WChat
                        .Login(info.User, info.DeviceId, info.ImToken, (code, msg) =>
                        {
                            // Success depends only on matching the SUCCEED code. The message
                            // passed on joins code and text with #, so code 12 with text "timeout"
                            // gives "12#timeout".
                            _logic.DoLoginFinish(code == ErrCodeHelper.Code(ErrCode.SUCCEED), $"{code}#{msg}");
                        });
                });
            }
        }

        #endregion
    }
}
