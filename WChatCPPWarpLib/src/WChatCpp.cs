/*
 * Wraps the native chat library in a managed API. Each public method checks its arguments and
 * turns them into plain strings, ints, arrays or protobuf byte arrays, then calls the matching
 * WChatCppInner import. Asynchronous results come back through a marshalled delegate that is built
 * for each call. That delegate decodes the native buffer into a protobuf message (MsgList, Talk,
 * TalkList, ContactList or StringMsg) or a string, adjusts the result code, and invokes the
 * caller's delegate. Every such delegate goes to _mCache.Begin before the native call, and most
 * call _mCache.End(this) in a finally block after running. Exceptions caught in the try blocks are
 * rethrown as ImDllException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBDemo;
using WChatCPPWarpLib.PBBean;
using WChatCPPWarpLib.Utils;

namespace WChatCPPWarpLib
{
    public partial class WChatCpp
    {
        /// <summary>
        /// Receives each marshalled callback delegate before it is handed to native code. The
        /// native library keeps only a function pointer, which the garbage collector does not
        /// track, so a delegate must stay reachable from managed code for as long as native code
        /// may call it. Begin takes the delegate itself; End, called from inside the callbacks,
        /// takes this wrapper instance.
        /// </summary>
        private readonly BlockGcCache _mCache = new BlockGcCache();

        /// <summary>
        /// Receives connection-state changes; RegConnectionCb builds the Define.ConnectionInfo from
        /// the native code, message and int value.
        /// </summary>
        public delegate void ConnectionCallback(Define.ConnectionInfo info);

        /// <summary>
        /// Plain completion result: every ResultCb-based method passes on the native error code and
        /// message unchanged.
        /// </summary>
        public delegate void ImResultCb(int retCode, string msg);

        /// <summary>
        /// Result code plus the decoded message. In the methods that use it, msg is null whenever
        /// the reported code is not success.
        /// </summary>
        public delegate void MsgCallback(int retCode, PBBean.Msg msg);

        /// <summary>
        /// chatList is null on any failure code. It is also null on success when the native buffer
        /// length is zero, so callers must check it before use.
        /// </summary>
        public delegate void FetchMsgListCb(int retCode, MsgList chatList);

        /// <summary>
        /// Unlike the other buffer callbacks, SendMsg decodes the message whenever the length is
        /// positive, so msg may be non-null together with a failure code.
        /// </summary>
        public delegate void SendMsgCb(int retCode, PBBean.Msg msg);

        /// <summary>
        /// Parameterless notice delivered by RegContactsChangeCb; no data comes with it.
        /// </summary>
        public delegate void CommVoidCb();

        /// <summary>
        /// Receives text decoded as UTF-8 from a StringMsg buffer, or an empty string when the
        /// buffer could not be read.
        /// </summary>
        public delegate void CommStrCb(string msg);

        /// <summary>
        /// Native error code and message plus a payload string. The payload is decoded whatever the
        /// error code is, and is empty when no bytes could be read.
        /// </summary>
        public delegate void CommStrRetCb(int errCode, string errMsg, string msg);

        /// <summary>
        /// talks is null whenever the code is ERR_BUF_PARSER.
        /// </summary>
        public delegate void TalkChangeCb(int retCode, TalkList talks);

        /// <summary>
        /// talk is null unless the native code was success and the buffer was read.
        /// </summary>
        public delegate void GetTalkCb(int retCode, Talk talk);

        /// <summary>
        /// unReadCount is forwarded exactly as native code gave it, even when talks is null or the
        /// code is a failure.
        /// </summary>
        public delegate void FetchTalksCb(int retCode, TalkList talks, long unReadCount);

        /// <summary>
        /// contacts is null on failure, and for the batch queries also on success with an empty
        /// buffer.
        /// </summary>
        public delegate void FetchContactsCb(int code, ContactList contacts);

        /// <summary>
        /// black is the int value field of the native IntEnumRetCb; the native message string is
        /// dropped before this is called.
        /// </summary>
        public delegate void IsBlackedCb(int errCode, int black);

        /// <summary>
        /// Installs a log sink. Each native log call delivers a serialized StringMsg whose Content
        /// is decoded as UTF-8. Unlike every other callback here, this delegate never calls
        /// _mCache.End, and it has no try/finally around the user callback.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SetLogger(CommStrCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.StringBufCb((bufPtr, bufLen) =>
                {
                    var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                    // A null byte array maps to an empty string rather than a skipped call, so the
                    // sink still gets one invocation for each native log call.
                    var str = bytes != null ? StringMsg.Parser.ParseFrom(bytes).Content.ToStringUtf8() : "";
                    cb?.Invoke(str);
                });
                // Besides the native library's function pointer, Begin is the only reference to
                // dataCb that outlives this method.
                _mCache.Begin(dataCb);
                WChatCppInner.SetLogger(dataCb);
            }
            catch (Exception e)
            {
                // ImDllException is built from the message alone, so the original exception type
                // and stack trace are not attached; the same holds for every catch block below.
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Packs the startup settings into an InitInfo protobuf message, with string fields
        /// converted through ToByteString. It serializes the message with PBObjTools.GetBuf and
        /// passes the bytes to native Init. No callback is involved, and any exception while
        /// building or serializing the message is rethrown as ImDllException.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Init(string appDataDir, string appName, string appVersion, string appId, bool isCloseLog)
        {
            try
            {
                WChatCppInner.Init(PBObjTools.GetBuf(new InitInfo
                {
                    AppDataDir = appDataDir.ToByteString(),
                    AppName = appName.ToByteString(),
                    AppVersion = appVersion.ToByteString(),
                    AppId = appId.ToByteString(),
                    CloseConsoleLog = isCloseLog,
                }));
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Calls the full overload with an empty authToken, so callers without one still go through
        /// the same null check and callback path.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Login(Bean.ImUser user, string deviceId, string imToken, ImResultCb callback)
        {
            Login(user, deviceId, "", imToken, callback);
        }

        /// <summary>
        /// Starts an asynchronous login with user.Id and user.Source. The ArgumentNullException is
        /// thrown before the try block, so it reaches the caller unwrapped rather than as
        /// ImDllException. The result delegate forwards the native code and message unchanged.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Login(Bean.ImUser user, string deviceId, string authToken, string imToken, ImResultCb callback)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        callback?.Invoke(code, msg);
                    }
                    finally
                    {
                        // Because End runs in finally, it still runs when the caller's callback
                        // throws; that exception then continues out of this delegate into the
                        // native caller.
                        _mCache.End(this);
                    }
                });
                // Begin comes before LoginAsync, so the delegate is already held by the cache when
                // native code can first call it.
                _mCache.Begin(dataCb);
                WChatCppInner.LoginAsync(user.Id, user.Source, deviceId, authToken, imToken, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Takes no credentials; only the result delegate crosses to native code, and the result is
        /// forwarded as in Login.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void ReLoginAsync(ImResultCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.ReLoginAsync(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers a connection-status listener. Each native call is turned into a
        /// Define.ConnectionInfo, and End runs after every delivery, not just once.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegConnectionCb(ConnectionCallback cb)
        {
            try
            {
                var dataCb = new WChatCppInner.IntEnumRetCb((code, msg, value) =>
                {
                    try
                    {
                        cb?.Invoke(new Define.ConnectionInfo(code, msg, value));
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegConnectionCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Calls native Cleanup with no managed bookkeeping; _mCache is not touched here, so
        /// nothing given to Begin is handed back by this call.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void Cleanup()
        {
            try
            {
                WChatCppInner.Cleanup();
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Passes the enum's integer value as the native server level and returns this, so settings
        /// can be chained, as in cpp.SetServerType(t).SetNetworkStatus(true).
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public WChatCpp SetServerType(Define.ServerType type)
        {
            try
            {
                WChatCppInner.SetServerLevel((int)type);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }

            return this;
        }

        /// <summary>
        /// Casts the flag to long to match the native 64-bit parameter, and returns this for
        /// chaining.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public WChatCpp SetHttpExtendFlag(Define.HttpExtendFlag flag)
        {
            try
            {
                WChatCppInner.SetHttpExtendFlag((long)flag);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }

            return this;
        }

        /// <summary>
        /// Reports network availability to the native layer and returns this for chaining; there is
        /// no callback.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public WChatCpp SetNetworkStatus(bool hasNet)
        {
            try
            {
                WChatCppInner.SetNetworkStatus(hasNet);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }

            return this;
        }

        /// <summary>
        /// Requests up to count messages for the first unread page of the conversation with toUser.
        /// The callback receives a MsgList only when the native code is success and the buffer
        /// length is positive.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void GetFirstUnreadPageAsync(Bean.ImUser toUser, int count, FetchMsgListCb cb)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        MsgList chatList = null;
                        var resCode = code;
                        // Trace: SUCCEED with bufLen 0 leaves chatList null and resCode SUCCEED.
                        // SUCCEED with unreadable bytes turns resCode into ERR_BUF_PARSER. Any
                        // other code passes through untouched with a null list.
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                chatList = MsgList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, chatList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                // count is forwarded as a signed int, whereas the history methods cast their count
                // to uint.
                WChatCppInner.GetFirstUnreadPageAsync(toUser.Id, toUser.Source, count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Serializes msg with PBObjTools.GetBuf and sends it asynchronously. The reply buffer is
        /// parsed back into a Msg, which the caller's callback receives with the result code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SendMsg(Msg msg, SendMsgCb callback)
        {
            if (msg == null)
            {
                throw new ArgumentNullException(nameof(msg));
            }

            try
            {
                var cb = new WChatCppInner.DataBufRetCb((code, dataPtr, len) =>
                {
                    try
                    {
                        var resCode = code;
                        PBBean.Msg pbMsg = null;
                        // Here len, not code, decides whether to parse. With a failure code and a
                        // 40-byte buffer, the callback gets that code and a parsed message; with
                        // success and length 0, it gets success and null.
                        if (len > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(dataPtr, len);
                            if (bytes != null)
                            {
                                pbMsg = PBBean.Msg.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        callback?.Invoke(resCode, pbMsg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(cb);
                // The byte array is built before the call, so native code sees msg as it was at
                // this moment.
                WChatCppInner.SendAsync(PBObjTools.GetBuf(msg), cb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Fetches the talk record for toUser. Unlike the list methods, a success code alone
        /// triggers decoding, without a bufLen check, so a zero-length success buffer still goes to
        /// GetBytesFromPtr.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void GetTalkAsync(Bean.ImUser toUser, GetTalkCb cb)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, pbBufPtr, bufLen) =>
                {
                    try
                    {
                        Talk talk = null;
                        var resCode = code;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(pbBufPtr, bufLen);
                            if (bytes != null)
                            {
                                talk = Talk.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, talk);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.GetTalkAsync(toUser.Id, toUser.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers the listener for incoming message buffers. Native code supplies only a pointer
        /// and length, so the result code is produced here: SUCCEED if the bytes were read,
        /// ERR_BUF_PARSER otherwise.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegRecvMsgCb(MsgCallback cb)
        {
            try
            {
                var dataCb = new WChatCppInner.DataBufCb((dataPtr, len) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(dataPtr, len);
                        Msg pbMsg = null;
                        int code;
                        if (bytes != null)
                        {
                            // If ParseFrom throws on a malformed buffer, that exception is not
                            // caught in this lambda. The user callback is skipped and only the
                            // finally block runs.
                            pbMsg = Msg.Parser.ParseFrom(bytes);
                            code = ErrCodeHelper.Code(ErrCode.SUCCEED);
                        }
                        else
                        {
                            code = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                        }

                        cb?.Invoke(code, pbMsg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegRecvMsgCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers a listener for buffers decoded as StringMsg; the UTF-8 text, or an empty
        /// string when no bytes were read, goes to cb, and End runs after each delivery.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegRecvCmdCb(CommStrCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.StringBufCb((bufPtr, bufLen) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                        var str = bytes != null ? StringMsg.Parser.ParseFrom(bytes).Content.ToStringUtf8() : "";
                        cb?.Invoke(str);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegRecvCmdCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers a listener whose buffers are decoded as a TalkList; the code is produced
        /// locally, as in RegRecvMsgCb, because the native callback carries none.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegTalkChangeCb(TalkChangeCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.DataBufCb((dataPtr, len) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(dataPtr, len);
                        int code;
                        TalkList talkList = null;
                        if (bytes != null)
                        {
                            talkList = TalkList.Parser.ParseFrom(bytes);
                            code = ErrCodeHelper.Code(ErrCode.SUCCEED);
                        }
                        else
                        {
                            code = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                        }

                        cb?.Invoke(code, talkList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegTalkChangeCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers a parameterless listener; no data crosses the boundary, and End runs after
        /// every notice.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegContactsChangeCb(CommVoidCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.VoidCb(() =>
                {
                    try
                    {
                        cb?.Invoke();
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegContactsChangeCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Passes the serialized msg to native SaveAsync. The reply buffer is decoded as a Msg only
        /// when the code is success, so a failure reaches the caller with a null message.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SaveAsync(Msg msg, MsgCallback cb)
        {
            if (msg == null)
            {
                throw new ArgumentNullException(nameof(msg));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        var resCode = code;
                        Msg pbMsg = null;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                pbMsg = Msg.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, pbMsg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.SaveAsync(PBObjTools.GetBuf(msg), dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Same flow as SaveAsync but calls native SaveFakeMsg; the reply handling is identical
        /// line for line.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SaveFakeMsg(Msg msg, MsgCallback cb)
        {
            if (msg == null)
            {
                throw new ArgumentNullException(nameof(msg));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        var resCode = code;
                        Msg pbMsg = null;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                pbMsg = Msg.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, pbMsg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.SaveFakeMsg(PBObjTools.GetBuf(msg), dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }


        /// <summary>
        /// Synchronous call with no callback. The status enum is converted through
        /// SendStatusHelper.Code and sent with the peer's id and source and the localId.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UpdateSendStatusWithLocalId(Bean.ImUser otherUser, long localId, Define.SendStatus status)
        {
            if (otherUser == null)
            {
                throw new ArgumentNullException(nameof(otherUser));
            }

            try
            {
                WChatCppInner.UpdateSendStatusWithLocalId(otherUser.Id, otherUser.Source, localId,
                    SendStatusHelper.Code(status));
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Removes the entry identified by localId within the conversation with otherUser; the
        /// caller gets the plain native code and message.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void DeleteMsgAsync(Bean.ImUser otherUser, long localId, ImResultCb cb)
        {
            if (otherUser == null)
            {
                throw new ArgumentNullException(nameof(otherUser));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.DeleteMsgAsync(otherUser.Id, otherUser.Source, localId, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Call with no callback; only the id and source of toUser are passed, and nothing is added
        /// to _mCache.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void ActiveTalk(Bean.ImUser toUser)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                WChatCppInner.ActiveTalk(toUser.Id, toUser.Source);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Counterpart of ActiveTalk; the native entry point it calls is spelled DeactiveTalk.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void DeActiveTalk(Bean.ImUser toUser)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                WChatCppInner.DeactiveTalk(toUser.Id, toUser.Source);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Lists talks for the given type codes, with maxCount as the cap passed to native code.
        /// There is no null check first: a null talkTypes makes talkTypes.Length throw inside the
        /// try, after Begin has already been given the delegate, and it surfaces as ImDllException.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void FetchTalksAsync(int[] talkTypes, long maxCount, FetchTalksCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.GetTalksCb((code, bufPtr, bufLen, unReadCount) =>
                {
                    try
                    {
                        TalkList talkList = null;
                        var resCode = code;
                        // A talk list is decoded only on success with a positive length. For
                        // example, a failure code with bufLen 0 reaches cb as that code, a null
                        // list, and the native unReadCount.
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                talkList = TalkList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, talkList, unReadCount);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                // The length is passed separately because a marshalled int[] reaches native code
                // as a bare pointer with no length of its own.
                WChatCppInner.GetTalksAsync(talkTypes, (uint)talkTypes.Length, maxCount, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Removes several talks in one native call. Both a null list and an empty list are
        /// rejected with ArgumentNullException. The users are flattened into parallel id and source
        /// arrays.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void DeleteTalksAsync(List<Bean.ImUser> users, ImResultCb cb)
        {
            if (users == null || users.Count <= 0)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                var count = users.Count;
                var idArr = new string[count];
                var sourceArr = new int[count];
                // Index i of both arrays describes the same user. Users ("a",1) and ("b",2) become
                // idArr ["a","b"] and sourceArr [1,2] with count 2. A null element throws
                // NullReferenceException here, which the catch turns into ImDllException.
                for (var i = 0; i < count; i++)
                {
                    idArr[i] = users[i].Id;
                    sourceArr[i] = users[i].Source;
                }

                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.DeleteTalksAsync(idArr, sourceArr, count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Fetches info for several users in one call, flattening them as DeleteTalksAsync does.
        /// The reply is decoded as a ContactList only on success with a positive length.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void GetUserInfoBatchAsync(List<Bean.ImUser> users, FetchContactsCb cb)
        {
            if (users == null || users.Count <= 0)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                var count = users.Count;
                var idArr = new string[count];
                var sourceArr = new int[count];
                for (var i = 0; i < count; i++)
                {
                    idArr[i] = users[i].Id;
                    sourceArr[i] = users[i].Source;
                }

                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        ContactList contactList = null;
                        var resCode = code;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                contactList = ContactList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, contactList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.GetUserInfoBatchAsync(idArr, sourceArr, count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Identical to GetUserInfoBatchAsync except for the native entry point; the argument
        /// flattening and the decode path match exactly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void GetRemoteUserInfoBatchAsync(List<Bean.ImUser> users, FetchContactsCb cb)
        {
            if (users == null || users.Count <= 0)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                var count = users.Count;
                var idArr = new string[count];
                var sourceArr = new int[count];
                for (var i = 0; i < count; i++)
                {
                    idArr[i] = users[i].Id;
                    sourceArr[i] = users[i].Source;
                }

                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        ContactList contactList = null;
                        var resCode = code;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                contactList = ContactList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, contactList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.GetRemoteUserInfoBatchAsync(idArr, sourceArr, count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Sends user's id and source to native AddBlackListAsync and forwards the plain result.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void AddBlackListAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.AddBlackListAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Reverse of AddBlackListAsync, with the same argument and result handling.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void DeleteBlackListAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.DeleteBlackListAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Queries the blacklist state of user. The int value from IntEnumRetCb is handed to the
        /// caller as black, and the native message is discarded.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void IsBlackedAsync(Bean.ImUser user, IsBlackedCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.IntEnumRetCb((code, msg, value) =>
                {
                    try
                    {
                        cb?.Invoke(code, value);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.IsBlackedAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Sends user's id and source to native StarAsync and forwards the plain result.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void StarAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.StarAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Reverse of StarAsync, with the same argument and result handling.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UnStarAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.UnStarAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Synchronous call without a callback that takes only the user's id and source. Like
        /// UnregistUserRefreshNotification, it creates no delegate and does not touch _mCache.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RegistUserRefreshNotification(Bean.ImUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                WChatCppInner.RegistUserRefreshNotification(user.Id, user.Source);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Mirror of RegistUserRefreshNotification for the same id and source pair.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UnregistUserRefreshNotification(Bean.ImUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                WChatCppInner.UnregistUserRefreshNotification(user.Id, user.Source);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Sends user's id and source to native AttentionAsync and forwards the plain result.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void AttentionAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.AttentionAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Reverse of AttentionAsync, with the same argument and result handling.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UnAttentionAsync(Bean.ImUser user, ImResultCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.UnAttentionAsync(user.Id, user.Source, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Only target is checked. guestName and remarkInfo are passed as given, and a null string
        /// is marshalled as a null pointer.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RemarkAsync(Bean.ImUser target, string guestName, string remarkInfo, ImResultCb cb)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RemarkAsync(target.Id, target.Source, guestName, remarkInfo, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// silence is passed as a plain int to the lower-case native setSilenceAsync; no range
        /// check is made here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SetSilenceAsync(Bean.ImUser toUser, int silence, ImResultCb cb)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.setSilenceAsync(toUser.Id, toUser.Source, silence, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// top is passed as a plain int to the lower-case native setTopAsync; no range check is
        /// made here.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void SetTopAsync(Bean.ImUser toUser, int top, ImResultCb cb)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.setTopAsync(toUser.Id, toUser.Source, top, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Builds a DraftInfo protobuf message from toUser, talkType and draft, serializes it, and
        /// sends it through native SetDraftAsync. Unlike most calls, the target user travels inside
        /// the buffer rather than as separate id and source arguments.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UpdateDraftAsync(Bean.ImUser toUser, int talkType, string draft, ImResultCb cb)
        {
            if (toUser == null)
            {
                throw new ArgumentNullException(nameof(toUser));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.SetDraftAsync(PBObjTools.GetBuf(new DraftInfo
                {
                    ToId = toUser.Id.ToByteString(),
                    ToSource = toUser.Source,
                    TalkType = talkType,
                    Draft = draft.ToByteString(),
                }), dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Synchronous acknowledgement for one user, with no callback. This method and the four
        /// after it lack HandleProcessCorruptedStateExceptions. On .NET Framework, a
        /// corrupted-state exception such as an access violation from native code therefore
        /// bypasses their catch blocks.
        /// </summary>
        public void AckTalkShowAsync(Bean.ImUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                WChatCppInner.AckTalkShowAsync(user.Id, user.Source);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Only null is rejected here. An empty list passes through, and native code gets two empty
        /// arrays with count 0; the batch methods above reject an empty list instead.
        /// </summary>
        public void AckTalksShowAsync(List<Bean.ImUser> users)
        {
            if (users == null)
            {
                throw new ArgumentNullException(nameof(users));
            }

            try
            {
                var count = users.Count;
                var idArr = new string[count];
                var sourceArr = new int[count];
                for (var i = 0; i < count; i++)
                {
                    idArr[i] = users[i].Id;
                    sourceArr[i] = users[i].Source;
                }

                WChatCppInner.AckTalksShowAsync(idArr, sourceArr, count);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Fetches up to count messages of the conversation relative to lastLocalId, decoding a
        /// MsgList only on success with a positive length.
        /// </summary>
        public void GetHistoryMsgsAsync(Bean.ImUser user, long lastLocalId, int count, FetchMsgListCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        MsgList chatList = null;
                        var resCode = code;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                chatList = MsgList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, chatList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                // count is cast to uint; in the default unchecked context, -1 becomes 4294967295.
                WChatCppInner.GetHistoryMsgsAsync(user.Id, user.Source, lastLocalId, (uint)count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Same arguments, casting and decoding as GetHistoryMsgsAsync, but calls native
        /// GetHistoryMsgsAfterAsync.
        /// </summary>
        public void GetHistoryMsgsAfterAsync(Bean.ImUser user, long lastLocalId, int count, FetchMsgListCb cb)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }

            try
            {
                var dataCb = new WChatCppInner.DataBufRetCb((code, bufPtr, bufLen) =>
                {
                    try
                    {
                        MsgList chatList = null;
                        var resCode = code;
                        if (code == ErrCodeHelper.Code(ErrCode.SUCCEED) && bufLen > 0)
                        {
                            var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                            if (bytes != null)
                            {
                                chatList = MsgList.Parser.ParseFrom(bytes);
                            }
                            else
                            {
                                resCode = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                            }
                        }

                        cb?.Invoke(resCode, chatList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.GetHistoryMsgsAfterAsync(user.Id, user.Source, lastLocalId, (uint)count, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Registers a listener whose buffers are decoded as a ContactList. The code is produced
        /// locally, as for received messages, and End runs after each delivery.
        /// </summary>
        public void RegUserInfoChangedCb(FetchContactsCb cb)
        {
            try
            {
                var dataCb = new WChatCppInner.DataBufCb((bufPtr, bufLen) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                        int code;
                        ContactList contactList = null;
                        if (bytes != null)
                        {
                            contactList = ContactList.Parser.ParseFrom(bytes);
                            code = ErrCodeHelper.Code(ErrCode.SUCCEED);
                        }
                        else
                        {
                            code = ErrCodeHelper.Code(ErrCode.ERR_BUF_PARSER);
                        }

                        cb?.Invoke(code, contactList);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.RegUserInfoChangedCb(dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Sends a request for uri through native RequestSession; isGetMethod is passed as a flag.
        /// The parameters are flattened into parallel key and value arrays. The reply string is
        /// decoded from a StringMsg buffer whatever errCode is, and is empty when no bytes could be
        /// read.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void RequestSession(string uri, bool isGetMethod, Dictionary<string, string> param, CommStrRetCb cb)
        {
            if (string.IsNullOrEmpty(uri))
            {
                throw new ArgumentNullException(nameof(uri));
            }

            try
            {
                var dataCb = new WChatCppInner.StringBufRetCb((errCode, errMsg, bufPtr, bufLen) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                        var str = bytes != null ? StringMsg.Parser.ParseFrom(bytes).Content.ToStringUtf8() : "";
                        cb?.Invoke(errCode, errMsg, str);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                // With a null or empty param, the arrays stay null and size stays 0, and the null
                // arrays marshal as null pointers.
                string[] keys = null;
                string[] values = null;
                var size = 0;
                if (param != null && param.Count > 0)
                {
                    size = param.Count;
                    keys = new string[size];
                    values = new string[size];

                    // Dictionary Keys and Values enumerate in the same order, so index i of both
                    // lists is one pair. {"a":"1","b":"2"} gives keys ["a","b"], values ["1","2"]
                    // and size 2.
                    var pKeyList = param.Keys.ToList();
                    var pValueList = param.Values.ToList();
                    for (var i = 0; i < size; i++)
                    {
                        keys[i] = pKeyList[i];
                        values[i] = pValueList[i];
                    }
                }

                WChatCppInner.RequestSession(uri, isGetMethod, keys, values, size, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }

        /// <summary>
        /// Starts a call to user to in room roomId. An id that CheckIdInvalid rejects is reported
        /// with the same ArgumentNullException as a null user. callType and extend are not checked
        /// and may be null.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void VideoCall(Bean.ImUser to, string roomId, string callType, string extend, CommStrRetCb cb)
        {
            if (to == null || to.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(to));
            }


            if (string.IsNullOrEmpty(roomId))
            {
                throw new ArgumentNullException(nameof(roomId));
            }

            try
            {
                var dataCb = new WChatCppInner.StringBufRetCb((errCode, errMsg, bufPtr, bufLen) =>
                {
                    try
                    {
                        var bytes = PBObjTools.GetBytesFromPtr(bufPtr, bufLen);
                        var str = bytes != null ? StringMsg.Parser.ParseFrom(bytes).Content.ToStringUtf8() : "";
                        cb?.Invoke(errCode, errMsg, str);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.VideoCall(to.Id, to.Source, roomId, callType, extend,
                    dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }


        /// <summary>
        /// Reports a call update between sender and to. sender, to, roomId and callType are
        /// validated before any native work; duration, endDesc, status and extend are passed as
        /// given.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        public void UpdateVideoCall(Bean.ImUser sender, Bean.ImUser to, string roomId, long duration, string endDesc,
            int status, string callType, string extend, ImResultCb cb)
        {
            if (sender == null || sender.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(sender));
            }

            if (to == null || to.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(to));
            }

            if (string.IsNullOrEmpty(roomId))
            {
                throw new ArgumentNullException(nameof(roomId));
            }

            if (string.IsNullOrEmpty(callType))
            {
                throw new ArgumentNullException(nameof(callType));
            }

            try
            {
                var dataCb = new WChatCppInner.ResultCb((code, msg) =>
                {
                    try
                    {
                        cb?.Invoke(code, msg);
                    }
                    finally
                    {
                        _mCache.End(this);
                    }
                });
                _mCache.Begin(dataCb);
                WChatCppInner.UpdateVideoCall(sender.Id, sender.Source, to.Id, to.Source, roomId, duration, endDesc,
                    status, callType, extend, dataCb);
            }
            catch (Exception e)
            {
                throw new ImDllException(e.Message);
            }
        }
    }
}
