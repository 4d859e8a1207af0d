using System;

namespace Renveto.ZPVIP.ServerApi
{
    /// <summary>
    /// A server error code, or 600001 when the response could not be parsed; Source names the task type.
    /// </summary>
    public class ServerApiException : Exception
    {
        public int Code { get; private set; }

        public ServerApiException(int code, string msg, Type type) : base(msg)
        {
            Code = code;
            Source = type?.FullName;
        }
    }
}
