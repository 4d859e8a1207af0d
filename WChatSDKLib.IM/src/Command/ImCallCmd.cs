/*
 * Maps a call command to and from the "data" object of a command's JSON content. UnPack reads
 * every property from contentJson["data"] by snake_case key, and Pack creates a fresh "data"
 * object and writes the same fourteen keys back. Both are reached through ImCommand's PrePack and
 * PreUnPack wrappers, which catch and log any exception.
 */
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;

namespace WChatSDKLib.IM.Command {
    public class ImCallCmd : ImCommand {
        public string SenderId {get;set;}
        public int SenderSource {get;set;}
        public string SenderName {get;set;}
        public string SenderUrl {get;set;}

        public string ToId {get;set;}
        public int ToSource {get;set;}
        public string KfId {get;set;}
        public string KfSource {get;set;}

        public string CmdId {get;set;}
        public string RoomId {get;set;}
        public string CreateTime {get;set;}
        public string CallType{get;set;}
        public string Extend{get;set;}
        public string Mixed{get;set;}
   

        protected override void UnPack(JObject contentJson) {
            // All fields are read from the nested "data" object, not from contentJson itself.
            var json = JsonHelper.OptJObject(contentJson, "data");
            SenderId = JsonHelper.OptString(json, "sender_id");
            // Only the two source fields are ints, each read with the code of UserSource.RENVETO
            // as the extra argument; KfSource stays a string on both sides.
            SenderSource = JsonHelper.OptInt(json, "sender_source", UserSourceHelper.Code(UserSource.RENVETO));
            SenderName = JsonHelper.OptString(json, "sender_name");
            SenderUrl = JsonHelper.OptString(json, "sender_url");
            ToId = JsonHelper.OptString(json, "to_id");
            ToSource = JsonHelper.OptInt(json, "to_source", UserSourceHelper.Code(UserSource.RENVETO));
            KfId = JsonHelper.OptString(json, "kf_id");
            KfSource = JsonHelper.OptString(json, "kf_source");
            CmdId = JsonHelper.OptString(json, "cmd_id");
            RoomId = JsonHelper.OptString(json, "room_id");
            CreateTime = JsonHelper.OptString(json, "create_time");
            CallType = JsonHelper.OptString(json, "call_type");
            Extend = JsonHelper.OptString(json, "extend");
            Mixed = JsonHelper.OptString(json, "mixed");
        }

        protected override void Pack(JObject contentJson) {
            var json = new JObject();
            // JObject.Add throws if contentJson already holds a "data" key, so Pack expects
            // content without one; PrePack has added only the name key before calling it.
            contentJson.Add("data", json);
            json.Add("sender_id", SenderId);
            json.Add("sender_source", SenderSource);
            json.Add("sender_name", SenderName);
            json.Add("sender_url", SenderUrl);
            json.Add("to_id", ToId);
            json.Add("to_source", ToSource);
            json.Add("kf_id", KfId);
            json.Add("kf_source", KfSource);
            json.Add("cmd_id", CmdId);
            json.Add("room_id", RoomId);
            json.Add("create_time", CreateTime);
            json.Add("call_type", CallType);
            json.Add("extend", Extend);
            json.Add("mixed", Mixed);
        }
    }
}
