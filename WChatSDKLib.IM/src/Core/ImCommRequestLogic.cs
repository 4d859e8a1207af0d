/**
 * 通用请求管理
 */

using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;

namespace WChatSDKLib.IM.Core
{
    /// <summary>
    /// Sends GET or POST requests through the native session and builds the captcha fetch and
    /// validate calls on top of them. Every request is dispatched from the worker pool and answered
    /// through a callback.
    /// </summary>
    public class ImCommRequestLogic : Interface.IRequestApi
    {
        public void Request(string uri, bool isGetMethod, Dictionary<string, string> param, Interface.CommRequestHelper.OnResponseResult cb)
        {
            // RequestSession runs on the worker pool, and its result is forwarded unchanged. A
            // null cb simply drops the result.
            Utils.ImWorkerPool.Get().RunTask(() =>
            {
                ImSdkMgr.Instance.WChat.RequestSession(uri, isGetMethod, param, (errCode, errMsg, response) =>
                {
                    cb?.Invoke(errCode, errMsg, response);
                });
            });
        }

        public void RequestGet(string uri, Dictionary<string, string> param, Interface.CommRequestHelper.OnResponseResult cb)
        {
            Request(uri, true, param,cb);
        }

        public void RequestPost(string uri, Dictionary<string, string> param, Interface.CommRequestHelper.OnResponseResult cb)
        {
            Request(uri, false, param, cb);
        }

        /// <summary>
        /// 获取v2验证码
        /// </summary>
        public void FetchCaptchaV2(Action<int, string, CaptchaInfo> callback, bool isUpdate = false, int captchaWidth = -1,
            string version = "v2")
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // normal_get is "1" when isUpdate is true and "0" otherwise. captcha_ver carries the
            // version argument, "v2" by default.
            var param = new Dictionary<string, string>
            {
                {"normal_get", isUpdate ? "1" : "0"},
                {"captcha_ver", version}
            };
            RequestGet("/msg/get_captcha", param, (errCode, errMsg, content) =>
            {
                // The response content is handed to CaptchaInfo.Parser whatever the error code.
                // The callback was checked up front, so it is invoked directly.
                callback(errCode, errMsg, CaptchaInfo.Parser(content));
            });
        }

        /// <summary>
        /// 获取v3验证码
        /// </summary>
        public void FetchCaptchaV3(Action<int, string, CaptchaInfo> callback, bool isUpdate = false, int captchaWidth = -1,
            string version = "v3")
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // A width of zero or less, including the default -1, is sent as 400. For example,
            // captchaWidth 320 sends "320" and -1 sends "400".
            var param = new Dictionary<string, string>
            {
                {"normal_get", isUpdate ? "1" : "0"},
                {"captcha_ver", version},
                {"captcha_width", (captchaWidth <= 0 ? 400 : captchaWidth).ToString()},
            };

            RequestGet("/msg/get_captcha", param, (errCode, errMsg, content) =>
            {
                callback(errCode, errMsg, CaptchaInfo.Parser(content));
            });
        }

        /// <summary>
        /// 检查验证码V2
        /// </summary>
        public void CheckCaptchaV2(string userInput, string responseId, Action<int, string, string> callback)
        {
            if (string.IsNullOrEmpty(userInput))
            {
                throw new ArgumentNullException(nameof(userInput));
            }

            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            // The level is fixed at "180" for V2 validation, and responseId is sent as given.
            var param = new Dictionary<string, string>
            {
                {"userInput", userInput},
                {"level", "180"},
                {"responseId", responseId},
            };

            // A failed request passes its own code and content through. An empty body becomes -1
            // with empty content. Otherwise the body's error_code is reported, with -2 as the
            // default given to OptInt, or -3 if the body cannot be parsed as a JSON object. The
            // raw content is returned in every case except the empty one.
            RequestGet("/msg/validate_captcha", param, (errCode, errMsg, content) =>
            {
                if (errCode != ErrCodeHelper.Code(ErrCode.SUCCEED))
                {
                    callback(errCode, errMsg, content);
                    return;
                }

                if (string.IsNullOrEmpty(content))
                {
                    callback(-1, errMsg, "");
                    return;
                }

                try
                {
                    // The explicit cast throws when the top-level JSON value is not an object, and
                    // that exception lands in the catch below.
                    var obj = (JObject)JsonConvert.DeserializeObject(content);
                    var code = JsonHelper.OptInt(obj, "error_code", -2);
                    callback(code, errMsg, content);
                }
                catch (Exception e)
                {
                    Utils.ImLog.E(e, "CheckCaptcha");
                    callback(-3, errMsg, content);
                }
            });

        }

        /// <summary>
        /// 检查验证码V3
        /// </summary>
        public void CheckCaptchaV3(int level, string sessionId, string successToken, Action<int, string, string> callback)
        {
            // sessionId and successToken are required. Here the level is supplied by the caller,
            // unlike the fixed value in CheckCaptchaV2.
            if (string.IsNullOrEmpty(sessionId))
            {
                throw new ArgumentNullException(nameof(sessionId));
            }

            if (string.IsNullOrEmpty(successToken))
            {
                throw new ArgumentNullException(nameof(successToken));
            }

            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }

            var param = new Dictionary<string, string>
            {
                {"sessionId", sessionId},
                {"level", level.ToString()},
                {"successToken", successToken},
            };

            // Maps results the same way as CheckCaptchaV2: -1 for an empty body, the body's
            // error_code (default -2) on success, and -3 when parsing fails.
            RequestGet("/msg/validate_captcha", param, (errCode, errMsg, content) =>
            {
                if (errCode != ErrCodeHelper.Code(ErrCode.SUCCEED))
                {
                    callback(errCode, errMsg, content);
                    return;
                }

                if (string.IsNullOrEmpty(content))
                {
                    callback(-1, errMsg, "");
                    return;
                }

                try
                {
                    var obj = (JObject)JsonConvert.DeserializeObject(content);
                    var code = JsonHelper.OptInt(obj, "error_code", -2);
                    callback(code, errMsg, content);
                }
                catch (Exception e)
                {
                    Utils.ImLog.E(e, "CheckCaptcha");
                    callback(-3, errMsg, content);
                }
            });

        }

    }
}
