/*
 * Caches refer data per user in a local database table and turns it into Refer objects. A single
 * shared instance is created lazily, and its constructor creates the table.
 * getReferDataFromContent parses incoming refer JSON and accepts only content with an "invitation"
 * object that holds at least one usable field. loadIMReferData reads the first stored row for an
 * id and source, and returns Refer.defaultReferData whenever anything is missing.
 * updateIMReferData stores a row only when none exists or the new time is later.
 * GetReferStrUnEmpty merges the caller's refer JSON with the cached refer and stores the result.
 */
using Newtonsoft.Json.Linq;
using System;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;
using Renveto.ZPVIP.DB;
using Renveto.ZPVIP.Utils;

namespace WChatSDKLib.IM.IMRefer
{
    public class IMReferManager : ImReferApi
    {
        private static IMReferManager _referManager;

        private IMReferDataDB<IMReferManagerData> referDataDB;

        private static readonly object locker = new object();

        private IMReferManager()
        {
            referDataDB = new IMReferDataDB<IMReferManagerData>();
            // Creates the ReferData table for IMReferManagerData before any query or insert runs
            // through referDataDB.
            referDataDB.CreateTable(typeof(IMReferManagerData));
        }

        public static IMReferManager CreateInstance()
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads that both saw null from each creating an instance.
            if (_referManager == null)
            {
                lock(locker) 
                {
                    if (_referManager == null)
                    {
                        _referManager = new IMReferManager();
                    }                    
                }
            }
            return _referManager;
        }

        /// <summary>
        /// Parameters come as source then id, while the query takes id then source. Only the first
        /// matching row is used.
        /// </summary>
        public Refer loadIMReferData(string source, string id)
        {
            Array sdkArray = referDataDB.QueryDataWithIDAndSource(id, source);
            if (sdkArray.Length == 0)
            {
                return Refer.defaultReferData();
            }

            JObject referObject = ((IMReferManagerData)sdkArray.GetValue(0)).referContent.ToJsonObject();
            // A null parse result or a missing invitation object yields the default refer instead
            // of null, so callers always get a Refer.
            if (referObject == null || referObject["invitation"]==null)
            {
                return Refer.defaultReferData();
            }

            Refer referInfo = getReferDataFromContent(referObject);
            if (referInfo == null)
            {
                return Refer.defaultReferData();
            }

            return referInfo;
        }

        /// <summary>
        /// 从 json object 中生成 refer
        /// </summary>
        /// <param name="referObject"></param>
        /// <returns></returns>
        private Refer getReferDataFromContent(JObject referObject)
        {
            if (referObject == null)
            {
                return null;
            }

            // Becomes true once any field holds a usable value; a refer with no usable field is
            // rejected as a whole.
            bool hasKey = false;

            JObject invitation = JsonUtils.OptJObject(referObject, "invitation", null);
            if (invitation == null)
            {
                return null;
            }

            Refer ri = new Refer();
            // -100 marks a missing source. A stored source of exactly -100 is treated the same way
            // and becomes 0.
            ri.source = JsonUtils.OptInt(invitation, "source", -100);
            if (ri.source != -100) {
                hasKey = true;    
            } else {
                // 服务器第一次没有此字段、默认维零
                ri.source = 0;
            }

            // Every string field follows this pattern: a usable value is kept and sets hasKey,
            // while a missing, empty, "null" or "undefine" value becomes an empty string. Example:
            // {"title":"null","cityid":"12"} keeps cityid "12", clears title and returns a Refer.
            ri.id = JsonUtils.OptString(invitation, "id", "");
            if (IsKeyAvailable(ri.id)) {
                hasKey = true;
            } else {
                ri.id = "";
            }

            ri.title = JsonUtils.OptString(invitation, "title", "");
            if (IsKeyAvailable(ri.title)) {
                hasKey = true;
            } else {
                ri.title = "";
            }

            ri.url = JsonUtils.OptString(invitation, "url", "");
            if (IsKeyAvailable(ri.url)) {
                hasKey = true;
            } else {
                ri.url = "";
            }

            ri.rootcateid = JsonUtils.OptString(invitation, "rootcateid", "");
            if (IsKeyAvailable(ri.rootcateid)) {
                hasKey = true;
            } else {
                ri.rootcateid = "";
            }

            ri.cateid = JsonUtils.OptString(invitation, "cateid", "");
            if (IsKeyAvailable(ri.cateid)) {
                hasKey = true;
            } else {
                ri.cateid = "";
            }

            ri.transfer_info = JsonUtils.OptString(invitation, "transfer_info", "");
            if (IsKeyAvailable(ri.transfer_info)) {
                hasKey = true;
            } else {
                ri.transfer_info = "";
            }

            ri.cate_extra = JsonUtils.OptString(invitation, "cate_extra", "");
            if (IsKeyAvailable(ri.cate_extra)) {
                hasKey = true;
            } else {
                ri.cate_extra = "";
            }

            ri.role = JsonUtils.OptString(invitation, "role", "");
            if (IsKeyAvailable(ri.role)) {
                hasKey = true;
            } else {
                ri.role = "";
            }

            ri.scene = JsonUtils.OptString(invitation, "scene", "");
            if (IsKeyAvailable(ri.scene)) {
                hasKey = true;
            } else {
                ri.scene = "";
            }

            ri.cityid = JsonUtils.OptString(invitation, "cityid", "");
            if (IsKeyAvailable(ri.cityid)) {
                hasKey = true;
            } else {
                ri.cityid = "";
            }

            // flow_source is never read from the content; it always comes from the app context
            // default.
            ri.flow_source = FlowSource.defaultReferData();

            // Example: an invitation holding only {"url":"undefine"} leaves hasKey false, so null
            // is returned.
            if (hasKey == false) {
                return null;
            }

            return ri;
        }

        /// <summary>
        /// 判断是否是可用的 key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private bool IsKeyAvailable(string key) 
        {
            // Matches are exact and case-sensitive, so "NULL" counts as a usable value.
            if (string.IsNullOrEmpty(key) || string.Equals(key, "null") || string.Equals(key, "undefine"))
            {
                return false;
            }
            return true;
        }

        public void updateIMReferData(DateTime sourceTime, string referContent, string source, string id)
        {
            // Content that is null, does not parse, or has no usable invitation field is dropped
            // and nothing is stored.
            if (referContent == null)
            {
                return;
            }

            JObject referObject = referContent.ToJsonObject();
            if (referObject == null)
            {
                return;
            }
            
            // 解析 referObject 解析不成功的话 return
            Refer resultItem = getReferDataFromContent(referObject);
            if (resultItem == null)
            {
                return;
            }

            Array cacheArray = referDataDB.QueryDataWithIDAndSource(id, source);
            if (cacheArray.Length == 0)
            {
                IMReferManagerData item = new IMReferManagerData();
                item.id = id;
                item.source = source;
                // The format is fixed-width with the most significant field first, so comparing
                // two such strings orders them by time. Seconds are the finest unit kept.
                item.sourceTime = sourceTime.ToString("yyyyMMdd HH:mm:ss");
                item.referContent = referContent;
                referDataDB.InsertItem(item);
                return;
            }

            IMReferManagerData cacheReferItem = (IMReferManagerData)cacheArray.GetValue(0);
            // A write happens only when the new time is strictly later. An equal or older time
            // leaves the stored row as it is.
            if (cacheReferItem.sourceTime.CompareTo(sourceTime.ToString("yyyyMMdd HH:mm:ss")) < 0)
            {
                IMReferManagerData item = new IMReferManagerData();
                item.id = id;
                item.source = source;
                item.referContent = referContent;
                item.sourceTime = sourceTime.ToString("yyyyMMdd HH:mm:ss");
                referDataDB.InsertItem(item);
            }
        }


        /// <summary>
        /// 获取新refer 数据
        /// </summary>
        /// <param name="user">user 信息</param>
        /// <param name="newReferStr">新refer数据字符串</param>
        public string GetReferStrUnEmpty(ImUser user, string newReferStr = null)
        {
            // 获取sdkrefer
            var source = user != null ? user.Source.ToString() : "2";
            // A null user maps to source "2" and an empty id, which is the same source value that
            // Refer.defaultReferData uses.
            var id = user?.Id ?? "";


            JObject newReferObject = null;
            if (newReferStr != null)
            {
                newReferObject = newReferStr.ToJsonObject();
            }

            // getReferDataFromContent returns null for a null object, so a missing or unusable
            // caller refer falls back to the cached one.
            var newReferInfo = getReferDataFromContent(newReferObject);
            if (newReferStr == null || newReferInfo == null)
            {
                // 业务方refer数据为null 等于 SDK refer 字符串
                return loadIMReferData(source, id).ToJson();
            }

            var cacheReferObject = loadIMReferData(source, id).ToJson().ToJsonObject();

            // Cached values are merged into the caller's object. Cached properties that are null
            // are skipped.
            newReferObject.Merge(cacheReferObject, new JsonMergeSettings
            {
                MergeNullValueHandling = MergeNullValueHandling.Ignore,
            });

            // The merged result is stored for the user, stamped with the current local time.
            updateIMReferData(DateTime.Now, newReferObject.ToJson(), source, id);

            return newReferObject.ToJson();
        }
        public void UpdateRefer(ImUser user, string refer, long referTimeMillis, int type)
        {
            // Nothing is stored when the user or refer is missing, or when type is 0.
            if (user == null || refer == null || type == 0)
            {
                return;
            }

            // The millisecond timestamp becomes the time that decides whether this refer replaces
            // the stored one.
            var referDateTime = TimeUtils.From(referTimeMillis);

            var id = user?.Id ?? "";
            var source = user?.Source.ToString() ?? "2";

            updateIMReferData(referDateTime, refer, source, id);
        }
    }
}
