/*
 * Serializable exception that carries only the message passed by the caller.
 */
using System;

namespace WChatSDKLib.IM.Errors
{
    [Serializable]
    public sealed class ImError : ApplicationException
    {
        public ImError(string msg) : base(msg) { }
    }
}
