/*
 * Exception whose fixed message states that a class must provide a public parameterless
 * constructor.
 */
using System;

namespace WChatSDKLib.IM.Errors
{
    public class ImNotFoundParameterLessConstructor:ApplicationException
    {
        private const string ERROR_MSG = "the Class must provide public parameterless constructors!!!";
        public ImNotFoundParameterLessConstructor() : base(ERROR_MSG) { }
    }
}
