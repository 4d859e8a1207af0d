using System;
using Renveto.IMUILib.ImSdk.Tasks;
using WChatSDKLib.IM.UserInfoData;

namespace Renveto.IMUILib.ImSdk
{
    /// <summary>
    /// Turns the server's IM data of one user into the SDK's cached UserData.
    /// </summary>
    public static class UserDataHandle
    {
        public static UserData resolveResumeshowToUserData(Imdatalist data)
        {
            return new UserData
            {
                userID = data.cUid,
                cUid = data.cUid,
                userName = data.resumeShow.trueName,
                userIcon = data.resumeShow.picUrl,
                position = data.infoShow?.infoTitle,
                positionId = data.infoShow?.infoId ?? 0,
                userMark = data.cVip ? "1" : "0",
                dataTime = DateTime.Now.ToString()
            };
        }
    }
}
