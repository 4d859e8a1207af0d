/*
 * Maps a cached user profile to the UserData table through SqlSugar. The key is a userID supplied
 * by the caller, not generated by the database. getDefaultUserData builds the placeholder record
 * handed out when real data is missing or not yet fetched.
 */
using Renveto.ZPVIP.DB;
using SqlSugar;

namespace WChatSDKLib.IM.UserInfoData
{
	[SugarTable("UserData")]
	[DBBaseTypeModel("userID")]
	public class UserData : DBBaseTypeModel
	{
		/// <summary>
		/// 用户头像
		/// </summary>
		public string userIcon { get; set; }

		/// <summary>
		/// 用户昵称
		/// </summary>
		public string userName { get; set; }

		/// <summary>
		/// 用户id
		/// </summary>
		[SugarColumn(IsPrimaryKey = true, IsIdentity = false)]
		public string userID { get; set; }

		/// <summary>
		/// 传值的用户ID
		/// </summary>
		public string cUid { get; set; }

		/// <summary>
		/// 头衔
		/// </summary>
		public string position { get; set; }

		/// <summary>
		/// 头衔Id
		/// </summary>
		public long positionId { get; set; }

		/// <summary>
		/// 是否是VIP
		/// </summary>
		public string userMark { get; set; }

		/// <summary>
		/// 保存时间
		/// </summary>
		public string dataTime { get; set; }

		public string ext1 { get; set; }
		public string ext2 { get; set; }
		public string ext3 { get; set; }


		/// <summary>
		/// Placeholder values are empty strings for the text fields and a fixed default icon; cUid
		/// stays null and positionId stays 0.
		/// </summary>
		public static UserData getDefaultUserData()
		{
			var userData = new UserData();            
			userData.userName = "";
			userData.userIcon = "https://pic1.cdn.example/nowater/cxnomark/n_v258a9096aaa3d4d96a6a4e030dc5314c6.png";
			userData.userID = "";
			userData.userMark = "";
			userData.dataTime = "";
			userData.position = "";
			userData.ext1 = "";
			userData.ext2 = "";
			userData.ext3 = "";
			return userData;
		}

	}

}
