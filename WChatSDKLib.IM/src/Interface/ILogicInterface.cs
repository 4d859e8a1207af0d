/*
 * Declares the SDK's public API surface. Static holder classes carry the callback delegates, and
 * interfaces group account, link, command, chat, messaging, request, parser registration, contact,
 * refer, user data and app context operations. Most methods return void and deliver results
 * through a delegate, listener or Action. Several come in overloads that take either an ImUser or
 * an ImTalk.
 */
using System;
using System.Collections.Generic;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Command;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.MsgParsers;

namespace WChatSDKLib.IM.Interface {
    public static class ChatApiHelper {
        /// <summary>
        /// Receives the fetched talk and an int error code.
        /// </summary>
        public delegate void OnFetchTalkResult(ImTalk talk, int errCode);
    }



    public static class AccountHelper {
        public delegate void OnLoginSucceed();
        /// <summary>
        /// Carries the ImLogoutCode reason, the same enum that Logout(ImLogoutCode) takes.
        /// </summary>
        public delegate void OnLogout(ImLogoutCode code);
    }

    public static class CommandApiHelper {
        /// <summary>
        /// Call results carry an error code, an error message and a string payload; update results
        /// omit the payload.
        /// </summary>
        public delegate void OnCallResult(int errCode, string errMsg, string msg);
        public delegate void OnCallUpdateResult(int errCode, string errMsg);
    }


    /// <summary>
    /// Login and logout return nothing; their outcome arrives through LoginSucceedEvents and
    /// LogoutEvents. Logout also has an overload without a reason code.
    /// </summary>
    public interface IAccountApi {
        void Login();
        void Logout(ImLogoutCode code);
        void Logout();
        void LoginForce();

        event AccountHelper.OnLoginSucceed LoginSucceedEvents;
        event AccountHelper.OnLogout LogoutEvents;
    }

    public interface ILinkApi {
        event LinkApiHelper.OnConnectStatusChanged ConnectStatusListeners;
    }

    public interface INetAvailableListener {
        void OnNetAvailableChanged(bool isAvailable);
    }

    /// <summary>
    /// Commands arrive as the ImCommand base type, so listeners test for the concrete subclass such
    /// as ImCallCmd.
    /// </summary>
    public interface IReceiveImCommandListener {
        void OnReceivedImCommand(ImCommand cmd);
    }

    public interface ICommandApi {
        /// <summary>
        /// Command listeners are registered and removed by instance.
        /// </summary>
        void RegReceiveImCommandListener(IReceiveImCommandListener listener);
        void UnRegReceiveImCommandListener(IReceiveImCommandListener listener);

        // 视频通话
        void VideoCall(ImUser to, string roomId, string callType, string extend,
            CommandApiHelper.OnCallResult result);

        /// <summary>
        /// Unlike VideoCall, the update names both sender and recipient and adds an int duration,
        /// an end description and an int status.
        /// </summary>
        void UpdateVideoCall(ImUser sender, ImUser to, string roomId, int duration, string endDesc, int status,
            string callType,
            string extend, CommandApiHelper.OnCallUpdateResult result);
    }

    public interface IChatApi {
        /// <summary>
        /// The second overload adds an array of talk type codes; both take a maximum count and
        /// report through RecentTalksFetchListener, which ImTestPage implements.
        /// </summary>
        void FetchRecentTalks(int maxCount, RecentTalksFetchListener cb);
        void FetchRecentTalks(int[] talkTypes, int maxCount, RecentTalksFetchListener cb);
        void FetchTalk(ImUser user, ChatApiHelper.OnFetchTalkResult listener);

        /// <summary>
        /// 会话列表发生变化
        /// </summary>
        void RegTalkListChangedListener(ITalkListChangedListener listener);
        void UnRegTalkListChangedListener(ITalkListChangedListener listener);

        /// <summary>
        /// 当前会话变化
        /// </summary>
        void SetActiveTalk(ImUser user);
        /// <summary>
        /// Active-talk setters accept either an ImUser or an ImTalk, UnSetActiveTalk mirrors them,
        /// and GetCurActiveTalkUser returns an ImUser.
        /// </summary>
        void SetActiveTalk(ImTalk talk);

        void UnSetActiveTalk(ImUser user);
        void UnSetActiveTalk(ImTalk talk);

        ImUser GetCurActiveTalkUser();
        /// <summary>
        /// Acknowledging a talk as shown has single-user, single-talk and batch-of-users overloads.
        /// </summary>
        void AckTalkShow(ImUser user);
        void AckTalkShow(ImTalk talk);
        void AckTalksShow(List<ImUser> users);

        /// <summary>
        /// 更新草稿
        /// </summary>
        void UpdateDraft(ImUser user, ImDraft draft, Action<int, ImUser> cb = null,
            TalkType talkType = TalkType.NORMAL);

        /// <summary>
        /// 单独更新草稿时间
        /// </summary>
        void OnlyUpdateDraftTime(ImUser user, long time = 0, Action<int, ImUser> cb = null,
            TalkType talkType = TalkType.NORMAL);
    }

    public interface IMessengerApi {
        void RegGlobalSendMsgListener(ISendMsgListener listener);
        void UnRegGlobalSendMsgListener(ISendMsgListener listener);
        /// <summary>
        /// Only msg and to are required; listener, refer and talk type default to null, null and
        /// NORMAL.
        /// </summary>
        void SendMsg(ImMessage msg, ImUser to, ISendMsgListener listener = null, string refer = null, TalkType talkType = TalkType.NORMAL);

        /// <summary>
        /// Inserting a local message needs a listener. The flags default to played, read and shown
        /// on the talk list, and a sender can be given explicitly.
        /// </summary>
        void InsertLocalMsg(ImMessage msg, ImUser to, InsertLocalMsgListener listener, string refer = null,
            ImUser sender = null, bool isPlayed = true, bool isRead = true, bool hideOnTalkList = false, TalkType talkType = TalkType.NORMAL);

        /// <summary>
        /// 目前该方法只会被Ui情况下调用；重发消息不会重新获取refer，会继续使用之前的消息中的refer
        ///要保证：重发时的msg中 sender/to等必要信息不为空
        /// </summary>
        void ReSendMsg(ImMessage msg, ISendMsgListener listener = null);

        void RegReceiveMsgCallback(IReceiveMsgListener listener);
        void UnRegReceiveMsgCallback(IReceiveMsgListener listener);


        /// <summary>
        /// 遍历获取历史消息
        /// 数据库中已经有的会通过callback返回
        /// 数据库中没有的会自动向服务器端请求然后返回
        /// </summary>
        /// <param name="lastMsgLocalId">
        /// 如果要获取最新的未读，本参数传null
        /// 如果本地已经有数据，传上一条的id
        /// </param>
        /// <param name="maxCount">单次获取多少条</param>
        void FetchHistoryMessages(ImUser user, long lastMsgLocalId, int maxCount, IFetchHistoryMsgListener listener,
            bool isTimeDesc = true);

        /// <summary>
        /// 获取初次加载的消息
        /// </summary>
        void FetchFirstPageHistoryMessages(ImUser user, int maxCount, IFetchHistoryMsgListener listener);
    }

    public static class CommRequestHelper {
        /// <summary>
        /// Responses carry an error code, an error message and the response content as a string.
        /// </summary>
        public delegate void OnResponseResult(int errCode, string errMsg, string responseContent);
    }

    public interface IRequestApi {
        /// <summary>
        /// Request chooses GET or POST with a bool, while RequestGet and RequestPost fix the method
        /// by name; parameters are string key-value pairs.
        /// </summary>
        void Request(string uri, bool isGetMethod,
            Dictionary<string, string> param, CommRequestHelper.OnResponseResult cb);
        void RequestGet(string uri,
            Dictionary<string, string> param, CommRequestHelper.OnResponseResult cb);
        void RequestPost(string uri, Dictionary<string, string> param,
            CommRequestHelper.OnResponseResult cb);


        /// <summary>
        /// Captcha fetches default to a non-update fetch, a width of -1 and a version string
        /// matching the method name; the callback takes an int, a string and a CaptchaInfo.
        /// </summary>
        void FetchCaptchaV2(Action<int, string, CaptchaInfo> callback, bool isUpdate = false, int captchaWidth = -1, string version = "v2");
        void FetchCaptchaV3(Action<int, string, CaptchaInfo> callback, bool isUpdate = false, int captchaWidth = -1, string version = "v3");

        /// <summary>
        /// V2 checks the user's input against a response id, while V3 checks by level, session id
        /// and success token.
        /// </summary>
        void CheckCaptchaV2(string userInput, string responseId, Action<int, string, string> callback);
        void CheckCaptchaV3(int level, string sessionId, string successToken, Action<int, string, string> callback);
    }

    public interface ImParserApi {
        /// <summary>
        /// Registration maps a message type or command name string to a System.Type rather than to
        /// an instance or factory.
        /// </summary>
        void RegMessageParser(string msgType, Type msgClassType);
        void RegCommandParser(string cmdName, Type cmdClassType);
    }

    public static class ContactApiHelper {
        public delegate void OnFetchTargetRemarkResult(int errCode, ImRemark remark);
        public delegate void OnFetchContactResult(int errCode, ImContact contact);
        public delegate void OnFetchContactsResult(int errCode, List<ImContact> contacts);
        public delegate void ResultCallback(int errCode, string errMsg);
    }

    public interface IContactApi {
        /// <summary>
        /// Fetches take isOnlyRemote, defaulting to false; results pair an int error code with a
        /// remark, a contact or a list of contacts.
        /// </summary>
        void UpdateRemarkInfo(ImUser target, ImRemark remark,
            ContactApiHelper.ResultCallback resultCallback);
        //后台会拉去用户信息同步更新到本地
        void FetchContactBatch(List<ImUser> users,
            ContactApiHelper.OnFetchContactsResult result, bool isOnlyRemote = false);
        //后台会拉去用户信息同步更新到本地
        void FetchContact(ImUser target,
            ContactApiHelper.OnFetchContactResult result, bool isOnlyRemote = false);
        //返回备注名
        void FetchTargetRemark(ImUser target,
            ContactApiHelper.OnFetchTargetRemarkResult result, bool isOnlyRemote = false);
    }

    public interface ImReferApi {
        /// <summary>
        /// SendMsgTask calls this with the recipient and the message's current refer and keeps the
        /// returned string; newReferStr defaults to null.
        /// </summary>
        string GetReferStrUnEmpty(ImUser user, string newReferStr = null);
        /// <summary>
        /// Stores a refer string with a millisecond timestamp and an int type.
        /// </summary>
        void UpdateRefer(ImUser user, string refer, long referTimeMillis, int type);
    }

    public interface IUserDataApi {
        /// <summary>
        /// A fetcher delegate is registered alongside the fetch methods; the FromLocal variants use
        /// the same result callback types as the plain ones.
        /// </summary>
        void RegFetcher(UserDataHelper.FetcherUserFromNet fetcher);
        void FetchUserInfo(ImUser target,
            UserDataHelper.OnFetchUserInfoResult resultCb);

        void FetchUserInfoList(List<ImUser> targetUsers,
            UserDataHelper.OnFetchUserInfoListResult resultCb);

        void FetchUserInfoFromLocal(ImUser target,
            UserDataHelper.OnFetchUserInfoResult resultCb);

        void FetchUserInfoListFromLocal(List<ImUser> targetUsers,
            UserDataHelper.OnFetchUserInfoListResult resultCb);
    }

    public static class ImAppContextHelper {
        /// <summary>
        /// Auth info is handed back through this delegate rather than a return value.
        /// </summary>
        public delegate void ImAuthCb(ImAuthInfo info);
    }

    /// <summary>
    /// Groups token fetch by callback, a synchronous network check with a change listener, the
    /// server type and a default flow source.
    /// </summary>
    public interface IImAppContext {
        void FetchImToken(ImAppContextHelper.ImAuthCb cb);
        bool IsNetAvailable();
        WChatCPPWarpLib.Define.ServerType GetServerType();
        void SetNetAvailableListener(INetAvailableListener listener);
        IMRefer.FlowSource getDefaultFlowSource();
    }
}
