using Renveto.ZPVIP.Commons.Passport;
using Renveto.ZPVIP.Protocol;
using Renveto.ZPVIP.Protocol.Router;
using Renveto.ZPVIP.ServerApi;
using Renveto.ZPVIP.Utils;
using RestSharp;
using System.Collections.Generic;

namespace Renveto.ZPVIP.Commons.ServerApi
{
    /// <summary>
    /// 本程序请求的公共头、公共参数和登录 cookie
    /// </summary>
    public class ServerApiFactoryImpl : ServerApiFactory
    {
        public override Dictionary<string, string> Headers()
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("zp-version", Utils.Utils.GetAppVersion());
            return headers;
        }

        public override void AddCommonParameters(RestRequest request)
        {
            request.AddParameter("channelId", ChanelUtils.GetAppChanel());
        }

        /// <summary>
        /// 已登录时带上 passport cookie
        /// </summary>
        public override void AddCommonCookies(RestRequest request)
        {
            if (UserManager.IsLogin())
            {
                request.AddCookie("PPU", UserManager.Passport.PPU);
            }
        }

        /// <summary>
        /// 登录失效，退出登录
        /// </summary>
        public override void OnLoginFailure()
        {
            ServiceProvider.GetService<IRouterManager>().RouterHandler(RouterMap.USER_LOGOUT_FOR_INVALID, null);
        }
    }
}
