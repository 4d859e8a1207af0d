/*
 * Command path constants for the authorization group; both values share the authorize/ prefix.
 */
namespace Renveto.ZPVIP.Protocol.Js
{
    public class JsCommand
    {
        #region [------授权相关------]

        public const string AUTHORIZE_GET_URL = @"authorize/geturl";

        public const string AUTHORIZE_SET_RESULT = @"authorize/setresult";

        #endregion

    }
}
