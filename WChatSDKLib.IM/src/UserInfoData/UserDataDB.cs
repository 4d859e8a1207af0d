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
				// writes, and is released even if the save throws.
				try
				{
					db.Saveable<UserData>(userDatas).ExecuteCommand();
				}
				finally
				{
					SemphoreRelease();
				}
			}
		}
	}

}
