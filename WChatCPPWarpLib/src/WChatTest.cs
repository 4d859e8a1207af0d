/*
 * Drives the native IM client wrapper through fixed test scenarios from a lazily created
 * singleton. Init starts the client with a preset app configuration and registers callbacks that
 * log connection, contact, message, command and talk events. Login then signs in with a preset
 * account. The other public methods each issue one client call with hardcoded users or values.
 * Results arrive in the client's callbacks and reach the host through the Tips, ImOutInfo and
 * ImStatus delegates, and a private login-status property gates Login.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;

namespace WChatCPPWarpLib;

public class WChatTest
{
    /// <summary>
    /// Guards creation of the singleton in Get.
    /// </summary>
    private static readonly object SLock = new object();
    /// <summary>
    /// Transitions: Init sets InitComplete, and the Login callback sets LoginSucceed or
    /// LoginFailure. CleanUp moves LoginSucceed back to InitComplete, and nothing returns the
    /// status to UnKnown.
    /// </summary>
    private enum LoginStatus {
        UnKnown,//初始化之前状态
        InitComplete,//初始化完成状态
        LoginSucceed,//登录成功
        LoginFailure//登录失败
    }

    /// <summary>
    /// Created on the first call to Get and never cleared, so every caller shares one client.
    /// </summary>
    private static WChatTest _sTest;
    private LoginStatus _status = LoginStatus.UnKnown;
    /// <summary>
    /// One client per instance; with the singleton this is the only client this class drives.
    /// </summary>
    private readonly WChatCpp _wChatClient = new WChatCpp();
    /// <summary>
    /// Both the app settings and the account come from the ZENLELIA presets. Switching to the Test
    /// presets means changing these two fields together, because each preset pairs an app id with a
    /// matching account.
    /// </summary>
    private readonly AppInfo info = AppInfo.ZENLELIA;
    private readonly LoginInfo loginInfo = LoginInfo.ZENLELIA;
    /// <summary>
    /// The fields are passed in declaration order to the client's Init.
    /// </summary>
    private class AppInfo
    {
        public string imDataDir;
        public string appName;
        public string appVersion;
        public string appid;
        public bool isCloseLog;

        public AppInfo(string imDataDir, string appName, string appVersion, string appid, bool isCloseLog)
        {
            this.imDataDir = imDataDir;
            this.appName = appName;
            this.appVersion = appVersion;
            this.appid = appid;
            this.isCloseLog = isCloseLog;
        }

        public static AppInfo
            Test = new AppInfo(imDataDir:"data",appName: "app",appVersion: "1.5.3",appid: "YOUR_TEST_APP_ID",isCloseLog: false);

        public static AppInfo
            ZENLELIA = new AppInfo(imDataDir:"data",appName: "pcexe_cat",appVersion: "1.5.3",appid:"YOUR_APP_ID",isCloseLog: false);
    }
    /// <summary>
    /// The user, device id, auth token and IM token are passed in that order to the client's Login.
    /// </summary>
    private class LoginInfo
    {
        public ImUser user;
        public string deviceId;
        public string authToken;
        public string imToken;

        public LoginInfo(ImUser user, string deviceId, string authToken, string imToken)
        {
            this.user = user;
            this.deviceId = deviceId;
            this.authToken = authToken;
            this.imToken = imToken;
        }

        public static LoginInfo
             Test = new LoginInfo(user: new ImUser("1082",108),deviceId: "0",authToken: "0",imToken: "YOUR_TEST_IM_TOKEN");
        public static LoginInfo
            ZENLELIA = new LoginInfo(user: new ImUser("10000000000001",2),deviceId: "YOUR_DEVICE_ID",authToken: "",imToken: "YOUR_IM_TOKEN");
    }

    /// <summary>
    /// The logger is installed before Init can run, so log output from initialisation also reaches
    /// OnLog.
    /// </summary>
    private WChatTest()
    {
        _wChatClient.SetLogger(OnLog);
    }

    /// <summary>
    /// Every native log line is written at error level under the shared tag, whatever its own
    /// severity.
    /// </summary>
    private void OnLog(string msg)
    {
        Log.E(msg,Log.WChatCppTag);
    }

    /// <summary>
    /// The first check skips the lock once the instance exists. The ??= inside the lock makes sure
    /// that two threads passing the null check together still create only one instance.
    /// </summary>
    public static WChatTest Get()
    {
        if (_sTest != null) return _sTest;
        lock (SLock)
        {
            _sTest ??= new WChatTest();
        }
        return _sTest;
    }

    /// <summary>
    /// The status becomes InitComplete unconditionally, so calling Init again after a successful
    /// login lets Login run again. Callbacks are registered after the client is initialised.
    /// </summary>
    public void Init()
    {
        _wChatClient.Init(info.imDataDir,info.appName,info.appVersion,info.appid,info.isCloseLog);
        loginStatus = LoginStatus.InitComplete;
        RegCallbacks();
    }

    /// <summary>
    /// The delegates are kept in fields of the singleton, so they stay reachable for as long as it
    /// does. The user-info-changed slot receives fetchContactsCb.
    /// </summary>
    private void RegCallbacks()
    {
        _wChatClient.RegConnectionCb(connectionCb);
        _wChatClient.RegContactsChangeCb(contactsChangeCb);
        _wChatClient.RegRecvMsgCb(msgCb);
        _wChatClient.RegRecvCmdCb(commStrCb);
        _wChatClient.RegTalkChangeCb(talkChangeCb);
        _wChatClient.RegUserInfoChangedCb(fetchContactsCb);
    }

    private WChatCpp.ConnectionCallback connectionCb = new((info) =>
    {
        Log.D("RegConnectionCb>>>>code:" + info.ECode +
                                     ";;status:" + info.Status +
                                     "<<<<", Log.WChatCppTag);
    });
    /// <summary>
    /// Registered as the user-info-changed callback; when contacts is null, only the header and
    /// footer lines are logged.
    /// </summary>
    private WChatCpp.FetchContactsCb  fetchContactsCb = (code, contacts) =>
    {
        Log.D("=============RegUserInfoChangedCb=========code:" + code + "==============", Log.WChatCppTag);
        if (contacts != null)
        {
            foreach (var it in contacts.Contacts)
            {
                Log.D("==>" + it.ToString(), Log.WChatCppTag);
            }
        }
        Log.D("=============RegUserInfoChangedCb=========end==============", Log.WChatCppTag);
    };
    /// <summary>
    /// The raw message is wrapped in ImOrgMessage so that its ToString gives the readable form.
    /// </summary>
    private WChatCpp.MsgCallback msgCb = (code, msg) =>
    {
        Log.D("=============RegRecvMsgCb=========code:" + code + "==============", Log.WChatCppTag);
        if (msg != null)
        {
            Log.D("==>" + new ImOrgMessage(msg), Log.WChatCppTag);
        }
        Log.D("=============RegRecvMsgCb=========end==============", Log.WChatCppTag);
    };
    private WChatCpp.CommStrCb commStrCb = (msg) =>
    {
        Log.D("=============RegRecvCmdCb=========msg:" + msg + "==============", Log.WChatCppTag);
    };
    /// <summary>
    /// The null check on talks comes before ImOrgTalk.From is called, which is why the result is
    /// dereferenced with the null-forgiving operator.
    /// </summary>
    private WChatCpp.TalkChangeCb talkChangeCb = (code, talks) =>
    {
        Log.D("=============RegTalkChangeCb=========code:" + code + "==============", Log.WChatCppTag);
        if (talks != null)
        {
            foreach (var talk in ImOrgTalk.From(talks)!)
            {
                Log.D("==>" + talk, Log.WChatCppTag);
            }
        }
        Log.D("=============RegTalkChangeCb=========end==============", Log.WChatCppTag);
    };

    /// <summary>
    /// Receives no payload, so only the fact of the change is logged.
    /// </summary>
    private WChatCpp.CommVoidCb contactsChangeCb = () =>
    {
        Log.D("RegContactsChangeCb call",Log.WChatCppTag);
    };

    /// <summary>
    /// Returns early with a tip when Init has not run or the login already succeeded. InitComplete
    /// and LoginFailure both fall through, so a failed login can be retried.
    /// </summary>
    public void Login()
    {
        if (loginStatus == LoginStatus.UnKnown)
        {
            ShowTips("Please init!!!");
            return;
        }

        if (loginStatus == LoginStatus.LoginSucceed)
        {
            ShowTips("already logined!!!");
            return;
        }

        // The server type, HTTP extend flag and network state are set on the client before every
        // login attempt.
        _wChatClient.SetServerType(Define.ServerType.ONLINE)
            .SetHttpExtendFlag(Define.HttpExtendFlag.EXTEND_FLAG_NONE)
            .SetNetworkStatus(true);
        _wChatClient.Login(loginInfo.user,loginInfo.deviceId,loginInfo.authToken,loginInfo.imToken,(errCode,errMsg) =>
        {
            Log.D("errcode:"+errCode+";;errmsg:"+errMsg,Log.WChatCppTag);
            // Any code other than the success code counts as a failure. This assignment raises
            // ImStatus through the property setter.
            loginStatus = errCode == ErrCode.SUCCEED.Code() ? LoginStatus.LoginSucceed : LoginStatus.LoginFailure;
            ShowTips("errcode:"+errCode+";;errmsg:"+errMsg);
        });
    }

    /// <summary>
    /// Only a successful login is downgraded. LoginFailure is kept, and the status never goes back
    /// to UnKnown, so Login is allowed after CleanUp without another Init.
    /// </summary>
    public void CleanUp()
    {
        _wChatClient.Cleanup();
        if (loginStatus == LoginStatus.LoginSucceed)
        {
            loginStatus = LoginStatus.InitComplete;
        }
    }

    /// <summary>
    /// Neither checks nor updates the login status; the outcome is only shown as a tip.
    /// </summary>
    public void ReLogin()
    {
        _wChatClient.ReLoginAsync((code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    
    public void FetchRecentChatList()
    {
    }
    
    /// <summary>
    /// A fixed pair of test users shared by the message, talk and contact calls below. The sender
    /// has the same id and number as the Test login preset's user.
    /// </summary>
    readonly ImUser _toUser = new ("1083",108);
    readonly ImUser _senderUser = new ("1082",108);
    /// <summary>
    /// Sends a built text message. On success the message returned by the client is both shown
    /// through ImOutInfo and logged; on failure only the code is shown.
    /// </summary>
    public void SendMsg()
    {
        ImOrgMessage message = new ()
        {
            Sender = _senderUser,
            To = _toUser,
            Text = "hello,我是测试文本!!!",
        };

        _wChatClient.SendMsg(message.Build(), (code, retMsg) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                ShowTips("SendMsg succeed");
                ShowLog(new ImOrgMessage(retMsg).ToString());
                Log.D("SendMsg-->" + retMsg,Log.WChatCppTag);
            }
            else
            {
                ShowTips("SendMsg==> failure->" + code);
            }
            
        });
    }

    /// <summary>
    /// Sends only after the save succeeds, and it sends the message returned by SaveAsync rather
    /// than the one built here. The failure tips are prefixed by the stage that failed.
    /// </summary>
    public void SendWithSaveMsg()
    {
        ImOrgMessage message = new ()
        {
            Sender = new ImUser("1082",108),
            To = new ImUser("1083",108),
            Text = "++====hello,这是一条保存后发送的消息!!!======++"
        };

        _wChatClient.SaveAsync(message.Build(), (code, retMsg) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                Log.D("SaveAsync-->" + new ImOrgMessage(retMsg), Log.WChatCppTag);
                _wChatClient.SendMsg(retMsg, (sendCode, sendMsg) =>
                {
                    if (sendCode == ErrCode.SUCCEED.Code())
                    {
                        ShowTips("SendMsg succeed");
                        ShowLog(new ImOrgMessage(sendMsg).ToString());
                        Log.D("SendMsg-->" + sendMsg, Log.WChatCppTag);
                    }
                    else
                    {
                        ShowTips("SendMsg==> failure->" + sendCode);
                    }
                });
            }
            else
            {
                ShowTips("SaveAsync==> failure->" + code);
            }
            
        });
    }
    
    /// <summary>
    /// Saves a message without sending it; the result is reported the same way as in SendMsg.
    /// </summary>
    public void SaveMsg()
    {
        ImOrgMessage message = new ()
        {
            Sender = new ImUser("1082",108),
            To = new ImUser("1083",108),
            Text = "hello,这是一条保存的消息!!!",
        };

        _wChatClient.SaveAsync(message.Build(), (code, retMsg) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                ShowTips("SaveAsync succeed");
                ShowLog(new ImOrgMessage(retMsg).ToString());
                Log.D("SaveAsync-->" + retMsg,Log.WChatCppTag);
            }
            else
            {
                ShowTips("SaveAsync==> failure->" + code);
            }
        });
    }

    /// <summary>
    /// Same flow as SaveMsg, but through the client's SaveFakeMsg.
    /// </summary>
    public void SaveFakeMsg()
    {
        ImOrgMessage message = new ()
        {
            Sender = new ImUser("1082",108),
            To = new ImUser("1083",108),
            Text = "hello,这是一条保存的假消息!!!"
        };

        _wChatClient.SaveFakeMsg(message.Build(), (code, retMsg) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                ShowTips("SaveFakeMsg succeed");
                ShowLog(new ImOrgMessage(retMsg).ToString());
                Log.D("SaveFakeMsg-->" + retMsg,Log.WChatCppTag);
            }
            else
            {
                ShowTips("SaveFakeMsg==> failure->" + code);
            }
        });
    }
    
    /// <summary>
    /// The NORMAL talk type is converted to its numeric code before the call, and the draft text is
    /// "hh". Only the result code is shown.
    /// </summary>
    public void DraftTest()
    {
        _wChatClient.UpdateDraftAsync(_toUser,TalkTypeHelper.Code(Define.TalkType.NORMAL),"hh",(code, msg) =>
        {
            ShowTips("UpdateDraftAsync ==>" + code);
        });
    }

    /// <summary>
    /// A synchronous call with no callback; it marks local id 1 in the talk with the target user as
    /// failed.
    /// </summary>
    public void UpdateSendStatusWithLocalId()
    {
        _wChatClient.UpdateSendStatusWithLocalId(_toUser,1, Define.SendStatus.MSG_SEND_FAILED);
    }

    /// <summary>
    /// ImOrgMessage.Parser turns the returned list into messages. The size in the tip is their
    /// count, and each message is then logged.
    /// </summary>
    public void GetFirstUnreadPageAsync()
    {
        _wChatClient.GetFirstUnreadPageAsync(_toUser,100,(code, list) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                var messages = ImOrgMessage.Parser(list);
                ShowTips("GetFirstUnreadPageAsync succeed-->code:"+code+";;size:"+messages.Count);
                foreach (var it in messages)
                {
                    Log.D("-->"+it,Log.WChatCppTag);
                }
                Log.D("====================end=======================",Log.WChatCppTag);
            }
            else
            {
                ShowTips("GetFirstUnreadPageAsync failure-->code:"+code);
            }
        });
    }

    /// <summary>
    /// Despite the method name, this calls GetHistoryMsgsAfterAsync with the arguments 1 and 100.
    /// </summary>
    public void GetHistoryMsgsAsync()
    {
        _wChatClient.GetHistoryMsgsAfterAsync(_toUser,1,100,(code, list) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                 var messages = ImOrgMessage.Parser(list);
                ShowTips("GetHistoryMsgsAsync succeed-->code:"+code+";;size:"+messages.Count);
                Log.D("====================begin=======================",Log.WChatCppTag);
                foreach (var it in messages)
                {
                    Log.D("-->"+it,Log.WChatCppTag);
                }
                Log.D("====================end=======================",Log.WChatCppTag);
            }
            else
            {
                ShowTips("GetHistoryMsgsAsync failure-->code:"+code);
            }
        });
    }

    /// <summary>
    /// The filter array holds only the NORMAL talk-type code. If talks is null, the ?. operator
    /// makes the count print as empty text instead of throwing.
    /// </summary>
    public void FetchTalksAsync()
    {
        _wChatClient.FetchTalksAsync(new []{TalkTypeHelper.Code(Define.TalkType.NORMAL)},100, (code, talks,unReadCount) =>
        {
            if (code == ErrCode.SUCCEED.Code())
            {
                ShowTips("FetchTalksAsync succeed ==>talksCount:"+talks?.Talks.Count+";;unReadCount:"+unReadCount);
                Log.D("========begin==========",Log.WChatCppTag);
                if (talks != null)
                {
                    foreach (var talk in ImOrgTalk.From(talks))
                    {
                        Log.D(talk.ToString(),Log.WChatCppTag);
                    }
                }
               
                Log.D("========end==========",Log.WChatCppTag);
            }
            else
            {
                ShowTips("FetchTalksAsync failure ==>code:"+code);
            }
        });
    }

    /// <summary>
    /// The catch covers the GetTalkAsync call itself. The callback body is inside the try only if
    /// the client invokes the callback before GetTalkAsync returns.
    /// </summary>
    public void GetTalkFromId()
    {
        try
        {
            _wChatClient.GetTalkAsync(new ImUser("1083",108), (code, talk) =>
            {
                if (code == ErrCode.SUCCEED.Code())
                {
                    ShowTips("GetTalkAsync succeed");
                    Log.D("GetTalkAsync->" + talk,Log.WChatCppTag);
                    ShowLog(talk.ToString());
                }
                else
                {
                    ShowTips("GetTalkAsync failure");
                }
            });
        }
        catch (ImDllException e)
        {
            Log.E(e.ToString(),Log.WChatCppTag);
        }
    }
    
    /// <summary>
    /// Deletes three talks, with ids id1 to id3 and numbers 1 to 3, in one call.
    /// </summary>
    public void DeleteTalksAsync()
    {
        List<ImUser> list = new List<ImUser>()
        {
            new ("id1",1),
            new ("id2",2),
            new ("id3",3),
        };
        _wChatClient.DeleteTalksAsync(list,(code,  msg) =>
        {
            ShowTips("DeleteTalksAsync>>code:"+code+";;msg:"+msg);
        });
    }
    
    /// <summary>
    /// Deletes message 1 in the talk with the target user and shows the returned code and message.
    /// </summary>
    public void DeleteMsgAsync()
    {
        _wChatClient.DeleteMsgAsync(_toUser,1,(code,  msg) =>
        {
            ShowTips("DeleteMsgAsync>>code:"+code+";;msg:"+msg);
        });
    }
    /// <summary>
    /// Fire and forget; no callback reports the outcome.
    /// </summary>
    public void AckTalkShowAsync()
    {
        _wChatClient.AckTalkShowAsync(_toUser);
    }
    /// <summary>
    /// Also has no callback, so nothing is shown to the host.
    /// </summary>
    public void ActiveTalk()
    {
        _wChatClient.ActiveTalk(_toUser);
    }
    /// <summary>
    /// Asks for both test users in one batch. When contacts is null, the count in the tip prints as
    /// empty and nothing is logged.
    /// </summary>
    public void GetUserInfoBatchAsync()
    {
        List<ImUser> users = new () { _toUser, _senderUser };
        _wChatClient.GetUserInfoBatchAsync(users, (code,  contacts) =>
        {
            ShowTips("GetUserInfoBatchAsync###code:" + code + ";;count:" + contacts?.Contacts.Count);
            if (contacts != null)
            {
                Log.D("++++++++++++begin++++++++++++++++",Log.WChatCppTag);
                foreach (var contact in contacts.Contacts)
                {
                    Log.D(contact.ToString(),Log.WChatCppTag);
                }
                Log.D("++++++++++++end++++++++++++++++",Log.WChatCppTag);
            }
        });
    }

    /// <summary>
    /// AddBlack, DelBlack and IsBlack act on the same target user, so they can be run in sequence
    /// to check the blacklist state.
    /// </summary>
    public void AddBlack()
    {
        _wChatClient.AddBlackListAsync(_toUser, (code, msg) =>
        {
            ShowTips("AddBlack==code:"+code+";msg:"+msg);
        });
    }

    public void DelBlack()
    {
        _wChatClient.DeleteBlackListAsync(_toUser, (code, msg) =>
        {
            ShowTips("DelBlack==code:"+code+";msg:"+msg);
        });
    }

    public void IsBlack()
    {
        _wChatClient.IsBlackedAsync(_toUser, (code, black) =>
        {
            ShowTips("code:"+code+";;black:"+black);
        });
    }

    public void SetRemark()
    {
        // Json.NET serializes the anonymous object to {"invitation":"remarkInfoDemo"}, which is
        // passed as the remark's extra info string.
        var extraInfo = new { invitation="remarkInfoDemo" };
        var extraInfoJsonStr= JsonConvert.SerializeObject(extraInfo);
        _wChatClient.RemarkAsync(_toUser,"TestguestName",extraInfoJsonStr,(code,  msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }

    /// <summary>
    /// StarAsync and UnStarAsync, like the attention pair below, differ only in which client method
    /// they call.
    /// </summary>
    public void StarAsync()
    {
        _wChatClient.StarAsync(_toUser, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    public void UnStarAsync()
    {
        _wChatClient.UnStarAsync(_toUser, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }

    public void AttentionAsync()
    {
        _wChatClient.AttentionAsync(_toUser, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    public void UnAttentionAsync()
    {
        _wChatClient.UnAttentionAsync(_toUser, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    
    /// <summary>
    /// The same client method both sets and clears silence: 1 here, 0 in SetUnSilenceAsync.
    /// </summary>
    public void SetSilenceAsync()
    {
        _wChatClient.SetSilenceAsync(_toUser,1, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    public void SetUnSilenceAsync()
    {
        _wChatClient.SetSilenceAsync(_toUser,0, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }

    
    /// <summary>
    /// As with silence, SetTopAsync takes 1 to pin and 0 to unpin.
    /// </summary>
    public void SetTopAsync()
    {
        _wChatClient.SetTopAsync(_toUser,1, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }
    public void SetUnTopAsync()
    {
        _wChatClient.SetTopAsync(_toUser,0, (code, msg) =>
        {
            ShowTips("code:"+code+";;msg:"+msg);
        });
    }

    /// <summary>
    /// Assigned by the host to receive short result messages; ShowTips does nothing while it is
    /// null.
    /// </summary>
    public ShowMsg Tips { get; set; }
    
    private void ShowTips(string msg)
    {
        Tips?.Invoke(msg);
    }

    /// <summary>
    /// Goes to ImOutInfo rather than Tips, carrying the full message or talk text.
    /// </summary>
    private void ShowLog(string msg)
    {
        ImOutInfo?.Invoke(msg);
    }

    /// <summary>
    /// Every assignment, including one to the same value, raises ImStatus with the enum name, for
    /// example "InitComplete".
    /// </summary>
    private LoginStatus loginStatus
    {
        get => _status;
        set
        {
            _status = value;
            ImStatus?.Invoke(_status.ToString());
        }
    }

    public ImStatus ImStatus { get; set; }
    public ImOutInfo ImOutInfo { get; set; }

    /// <summary>
    /// Pairs with UnRegistUserRefreshNotification below; both act on the same target user.
    /// </summary>
    public void RegistUserRefreshNotification()
    {
        _wChatClient.RegistUserRefreshNotification(_toUser);
    }
    
    public void UnRegistUserRefreshNotification()
    {
        _wChatClient.UnregistUserRefreshNotification(_toUser);
    }
}
