/*
 * Defines a serializable application exception carrying an optional message and inner cause.
 */
using System;

namespace WChatCPPWarpLib
{
   [Serializable]
    public class ImDllException : ApplicationException
    {
        public ImDllException() { }
        public ImDllException(string message) : base(message) { }
        /// <summary>
        /// Wraps an underlying exception so its details stay reachable through InnerException.
        /// </summary>
        public ImDllException(string message, Exception innerException) : base(message, innerException) { }
    }
}
