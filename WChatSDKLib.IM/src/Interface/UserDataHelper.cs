/*
 * Declares callback signatures for user info lookups: single results, list results, a completion
 * flagged with success, and a network fetcher that reports back through that completion callback.
 */
using WChatSDKLib.IM.Utils;
using System.Collections.Generic;
using WChatSDKLib.IM.UserInfoData;

namespace WChatSDKLib.IM.Interface
{
    public static class UserDataHelper 
    {
        public delegate void OnFetchUserInfoResult(UserData info);
        public delegate void OnFetchUserInfoListResult(List<UserData> infoList);
        //获取用户信息完成回调
        public delegate void FetcherUserFinish(bool isSuccess, List<UserData> data);

        //网络查询用户信息，参数1：查询的用户会话ID，参数2：查询回调函数
        public delegate void FetcherUserFromNet(string userid, FetcherUserFinish cb);
    }
}
