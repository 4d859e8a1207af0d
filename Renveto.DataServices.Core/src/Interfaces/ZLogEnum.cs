/*
 * Declares log levels numbered 1 to 6, and a Code extension that returns a level's integer value
 * through a plain enum cast.
 */
using System;

namespace Renveto.DataServices.Core.Interfaces
{
    public enum ZLogLevel
    {
        /// <summary>
        /// LOG is the level used by the three-argument ZLog.Log overload.
        /// </summary>
        LOG = 1,
        PAGE = 2,
        USER = 3,
        ERROR = 4,
        AUTO = 5,
        TRACE = 6,
    }


    public static class ZLogLevelHelper
    {
        public static int Code(this ZLogLevel level)
        {
            try
            {
                return (int)level;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
            }

            return 1;
        }
    }
}
