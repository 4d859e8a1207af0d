/*
 * Serializable exception whose fixed message asks the caller to call Init first.
 */
using System;

namespace WChatSDKLib.IM.Errors
{
    [Serializable]
    public sealed class ImUnInitError: ApplicationException
    {
        private const string ERROR_MSG = "Please initialize SDK first, call Init method.";
        public ImUnInitError() : base(ERROR_MSG) { }
    }
}
