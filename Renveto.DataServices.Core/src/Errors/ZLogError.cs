/*
 * Exception that ZLog throws when it is not initialized, when Init gets empty arguments, or when a
 * worker cannot be registered.
 */
using System;

namespace Renveto.DataServices.Core.Errors
{
    public class ZLogError : ApplicationException
    {
        public ZLogError(string message) : base(message)
        {
        }
    }
}
