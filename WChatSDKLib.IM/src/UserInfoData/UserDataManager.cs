/*
 * Serves user profiles from a local SqlSugar-backed cache and refreshes them through a network
 * fetcher that the caller registers. Each lookup queries the table by userID and treats a row
 * whose dataTime is more than 24 hours old as stale. Missing or stale ids are joined with commas
 * and sent to the fetcher, and fetched users are saved back through InsertUserDatas. The
 * synchronous methods return placeholders for ids still being fetched, while the callback methods
 * wait for the fetch before answering.
 */
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Interface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WChatSDKLib.IM.UserInfoData
{
	public class UserDataManager : IUserDataApi
	{
		static UserDataDB<UserData> userDataDB;

		static UserDataManager _userDataManager;
		private static readonly object locker = new object();

		/// <summary>
		/// Unset until RegFetcher; every network path invokes it without a null check, so
		/// RegFetcher must come before any lookup that misses the cache.
		/// </summary>
		UserDataHelper.FetcherUserFromNet _fetcher;
		private UserDataManager() { 
		}

		public static UserDataManager CreateInstance()
		{
			if (_userDataManager == null)
			{
				lock (locker)
				{
					if (_userDataManager == null)
					{
						_userDataManager = new UserDataManager();
					}
				}
			}
			return _userDataManager;
		}

		/// <summary>
		/// Returns one entry per id, in input order, without waiting for the network; a null or
		/// empty list gives null once the table exists. With isUpdate every id is refetched and
		/// only placeholders come back. Otherwise fresh rows are returned as cached and other ids
		/// get placeholders and are fetched. Example: for a, b, c, where a was saved 2 hours ago, b
		/// is absent and c is 30 hours old, the result is cached a and two placeholders, and the
		/// fetcher receives "b,c".
		/// </summary>
		public List<UserData> loadUserInformation(List<string> useridList,bool isUpdate)
		{
			if (userDataDB == null)
			{
				userDataDB = new UserDataDB<UserData>();
				userDataDB.CreateTable(typeof(UserData));
			}
			if (useridList == null || useridList.Count <= 0)
			{
				return null;
			}
			if(isUpdate){
				loadNetworkUserData(useridList);
                List<UserData> emptyResult = new List<UserData>();
				for(int i=0;i<useridList.Count;i++){
                    emptyResult.Add(UserData.getDefaultUserData());
                }

				return emptyResult;
                    }
			List<string> idsToFetch = new List<string>();
			List<UserData> result = new List<UserData>();
			for (int i = 0; i < useridList.Count; i++)
			{
				string uid = useridList[i];
				UserData userDataQuery = new UserData();
				userDataQuery.userID = uid;
				UserData cachedData = userDataDB.QueryableItem(userDataQuery);
				if (cachedData == null)
				{
					idsToFetch.Add(uid);
					result.Add(UserData.getDefaultUserData());
				}
				else
				{
					// dataTime is parsed with Convert.ToDateTime, so the stored text must be a
					// parsable date, and its age is measured against local time.
					DateTime dt = Convert.ToDateTime(cachedData.dataTime);
					TimeSpan span = DateTime.Now.Subtract(dt);
					//大于一天24小时进行更改
					if (span.TotalHours > 24)
					{
						idsToFetch.Add(uid);
						result.Add(UserData.getDefaultUserData());
					}
					else{
						result.Add(cachedData);
					}
				}
			}

			if (idsToFetch.Count > 0)
			{
				loadNetworkUserData(idsToFetch);
			}
			return result;
		}

		/// <summary>
		/// Nothing is reported back to the caller; on success the fetched users go into the table,
		/// where later lookups find them.
		/// </summary>
		private void loadNetworkUserData(List<String> userids)
		{
			string joinedIds = string.Join(",", userids);
			_fetcher(joinedIds, (isSuccess, userList) =>
			{
				if (isSuccess)
				{
					if (userList.Count >= 0)
					{
						userDataDB.InsertUserDatas(userList);
					}
				}
			});
		}

		public void RegFetcher(UserDataHelper.FetcherUserFromNet fetcher)
		{
			_fetcher = fetcher;
		}

		/// <summary>
		/// resultCb is called once on each path: directly for an empty target or a fresh row,
		/// otherwise from the fetcher's callback. A successful fetch stores every returned user and
		/// answers with the first; a failed or empty fetch answers with a placeholder.
		/// </summary>
		public void FetchUserInfo(ImUser target, UserDataHelper.OnFetchUserInfoResult resultCb)
		{
			if (userDataDB == null)
			{
				userDataDB = new UserDataDB<UserData>();
				userDataDB.CreateTable(typeof(UserData));
			}

			if (target == null || target.Id == null || target.Id.Length == 0)
			{
				resultCb(UserData.getDefaultUserData());
				return;
			}
			string uid = target.Id;
			//1.如果数据库存在直接返回，不存在从网络加载
			UserData item = new UserData();
			item.userID = uid;
			UserData cachedData = userDataDB.QueryableItem(item);

			if (cachedData != null)
			{
				DateTime dt = Convert.ToDateTime(cachedData.dataTime);
				TimeSpan span = DateTime.Now.Subtract(dt);
				//大于一天24小时进行更改
				if (span.TotalHours > 24)
				{
					_fetcher(uid, (isSuccess, userList) =>
					 {
						 if (isSuccess)
						 {
							 if (userList.Count > 0)
							 {
								 userDataDB.InsertUserDatas(userList);
								 resultCb(userList[0]);
							 }
							 else{
								resultCb(UserData.getDefaultUserData());
							 }                            
						 }
						 else
						 {
							 resultCb(UserData.getDefaultUserData());
						 }
					 });
				}
				else
				{
					resultCb(cachedData);
				}
			}
			else
			{
				_fetcher(uid, (isSuccess, userList) =>
				 {
				     if (isSuccess)
				     {
				         if (userList.Count > 0)
				         {
				             userDataDB.InsertUserDatas(userList);
				             resultCb(userList[0]);
					     }
					     else{
					         resultCb(UserData.getDefaultUserData());
					     }
				     }
				     else
				     {
				         resultCb(UserData.getDefaultUserData());
				     }
				 });
			}
		}

		/// <summary>
		/// Unlike loadUserInformation, empty input gives an empty list. Target ids must be
		/// distinct, since Dictionary.Add throws on a repeated key.
		/// </summary>
		public void FetchUserInfoList(List<ImUser> targetUsers, UserDataHelper.OnFetchUserInfoListResult resultCb)
		{
			if (targetUsers == null || targetUsers.Count == 0)
			{
				resultCb(new List<UserData>());
				return;
			}
			if (userDataDB == null)
			{
				userDataDB = new UserDataDB<UserData>();
				userDataDB.CreateTable(typeof(UserData));
			}
			List<string> idsToFetch = new List<string>();
			Dictionary<string,UserData> mapData = new Dictionary<string,UserData>();
			for (int i = 0; i < targetUsers.Count; i++)
			{
				string uid = targetUsers[i].Id;
				UserData userDataQuery = new UserData();
				userDataQuery.userID = uid;
				UserData cachedData = userDataDB.QueryableItem(userDataQuery);
				if (cachedData == null)
				{
					idsToFetch.Add(uid);
					mapData.Add(uid,UserData.getDefaultUserData());
				}
				else
				{
					DateTime dt = Convert.ToDateTime(cachedData.dataTime);
					TimeSpan span = DateTime.Now.Subtract(dt);
					//大于一天24小时进行更改
					if (span.TotalHours > 24)
					{
						idsToFetch.Add(uid);
						mapData.Add(uid,UserData.getDefaultUserData());
					}
					else{
						mapData.Add(uid,cachedData);
					}
				}
			}

			if (idsToFetch.Count > 0)
			{
				string joinedIds = string.Join(",", idsToFetch);
				// resultCb runs after the fetch whether or not it succeeded, and ids the fetch did
				// not return keep their placeholder.
				_fetcher(joinedIds, (isSuccess, userList) =>
				 {
					 if (isSuccess)
					 {
						 if (userList.Count >= 0)
						 {
							 userDataDB.InsertUserDatas(userList);
							 for (int i = 0; i < userList.Count;i++)
							 {
							 	UserData fetchedUser = userList[i];
							 	if(fetchedUser!=null){
							 		// A fetched user is matched by userID, or by cUid when userID
							 		// is empty; a key that is not among the targets is stored in
							 		// the map but dropped by sortUserDataList.
							 		string keyString = fetchedUser.userID;
							 		if(keyString==null || keyString.Length==0){
										keyString = fetchedUser.cUid;
							 		}
									mapData[keyString] = fetchedUser;	
							 	}
							 }
						 }
					 }
					 resultCb(sortUserDataList(targetUsers,mapData));
				 });
			}
			else
			{
				resultCb(sortUserDataList(targetUsers,mapData));
			}
		}

		/// <summary>
		/// Rebuilds the list in the order of the original targets and puts placeholders in place of
		/// null map entries; every target id must already be a key in the map.
		/// </summary>
		private List<UserData> sortUserDataList(List<ImUser> originalData,Dictionary<string,UserData> map){
			List<UserData> result = new List<UserData>();
			for(int i=0;i<originalData.Count;i++){
				string userId = originalData[i].Id;
				if(map[userId] != null){
					result.Add(map[userId]);
				}
				else{
					result.Add(UserData.getDefaultUserData());
				}
			}
			return result;
		}

	
		public void FetchUserInfoFromLocal(ImUser target, UserDataHelper.OnFetchUserInfoResult resultCb)
		{
			// Goes through loadUserInformation, so missing or stale ids still start a network
			// fetch and are answered with a placeholder. A null target leaves the list empty,
			// loadUserInformation returns null, and resultCb is not called.
			List<string> useridLists = new List<string>();
			if (target != null)
			{
				string uid = target.Id;
				useridLists.Add(uid);
			}
			List<UserData> result = loadUserInformation(useridLists, false);
			if (result != null && result.Count >= 1)
			{
				resultCb(result[0]);
			}
		}

		public void FetchUserInfoListFromLocal(List<ImUser> targetUsers, UserDataHelper.OnFetchUserInfoListResult resultCb)
		{
			List<string> useridLists = new List<string>();
			if (targetUsers != null && targetUsers.Count > 0)
			{
				for (int i = 0; i < targetUsers.Count; i++)
				{
					string uid = targetUsers[i].Id;
					useridLists.Add(uid);
				}
			}
			// A null or empty target list makes result null, and that null is passed to resultCb
			// as is.
			List<UserData> result = loadUserInformation(useridLists, false);
			resultCb(result);
		}
	}
}
