using System.Collections.Generic;
using Renveto.ZPVIP.DB;

namespace WChatSDKLib.IM.UserInfoData
{
	public class UserDataDB<T> : DBBaseProxy<T> where T : DBBaseTypeModel, new()
	{
		public void InsertUserDatas(List<UserData> userDatas)
		{
			if (userDatas != null && userDatas.Count > 0)
			{
				SemaphoreWaitOne();
				// Saveable inserts new keys and updates existing ones. The semaphore serializes
				// writes, but it is not released if the save throws.
				db.Saveable<UserData>(userDatas).ExecuteCommand();
				SemphoreRelease();
			}
		}
	}

}
