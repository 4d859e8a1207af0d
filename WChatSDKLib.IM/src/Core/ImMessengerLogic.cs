/*
 * Implements the messenger API on top of the native WChat wrapper. Outgoing and locally inserted
 * messages get a buffer wrapper built here, their JSON content is filled in by ImParserLogic, and
 * they are then handed to worker-pool tasks. Send results come back through SendMsgListenerWarp,
 * which tells the global send listeners and then the caller's listener. History results come back
 * through FetchHistoryMsgListenerWarp, which first updates refer data. Incoming messages arrive
 * through the callback registered in the constructor; they are converted to ImMessage, update
 * refer data, and are dispatched to the registered receive listeners.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Utils;
using static WChatCPPWarpLib.Define.TalkType;

namespace WChatSDKLib.IM.Core
{
    internal class ImMessengerLogic : IMessengerApi
    {
        public ImMessengerLogic()
        {
            // Registered at construction, so messages received before any listener registers are
            // still converted and update refer data, then stop at the empty-listener check in
            // NotifyReceiveMsg.
            ImSdkMgr.Get().WChat.RegRecvMsgCb((code, msg) =>
            {
                NotifyReceiveMsg(Msg.ImMessage.Convert(msg), code);
            });
        }

        #region apis

        private const string TAG = "ImMessengerLogic";

        private readonly SafeHashSet<ISendMsgListener> _globalSendMsgListeners = new SafeHashSet<ISendMsgListener>();
        private readonly SafeHashSet<IReceiveMsgListener> _receiveMsgCbList = new SafeHashSet<IReceiveMsgListener>();

        internal static ImUser CreateCurSendUser()
        {
            // Returns null when ImSdkMgr has no current user, because the ?. short-circuits the
            // Clone call.
            return ImSdkMgr.Get().CurUser?.Clone();
        }

        public void RegGlobalSendMsgListener(ISendMsgListener listener)
        {
            _globalSendMsgListeners.Add(listener);
        }

        public void UnRegGlobalSendMsgListener(ISendMsgListener listener)
        {
            _globalSendMsgListeners.Remove(listener);
        }

        public void SendMsg(
            Msg.ImMessage msg,
            ImUser to,
            ISendMsgListener listener = null,
            string refer = null,
            TalkType talkType = TalkType.NORMAL)
        {

            if (msg == null) throw new ArgumentNullException(nameof(msg));
            if (to == null) throw new ArgumentNullException(nameof(to));

            // The wrapper carries routing data: recipient, talk type, refer and sender.
            // FillBufContent then adds the JSON content and content type from the message itself.
            // The wrapper is stored on msg so ReSendMsg can reuse it.
            MsgParsers.MsgBufWarp buf = new MsgParsers.MsgBufWarp
            {
                To = to,
                MsgType = talkType,
                Refer = refer,
                Sender = CreateCurSendUser()
            };
            ImParserLogic.Get().FillBufContent(msg, buf);

            msg.Buf = buf;
            RealSendMsg(msg, listener);
        }

        public void InsertLocalMsg(
            Msg.ImMessage msg,
            ImUser to,
            InsertLocalMsgListener listener,
            string refer = null,
            ImUser sender = null,
            bool isPlayed = true,
            bool isRead = true,
            bool hideOnTalkList = false,
            TalkType talkType = TalkType.NORMAL)
        {
            if (msg == null) throw new ArgumentNullException(nameof(msg));
            if (to == null) throw new ArgumentNullException(nameof(to));

            // Unlike SendMsg, the caller can choose the sender, falling back to the current user,
            // and the local flags. isPlayed false gives MSG_NOT_PLAYED, isRead false gives
            // MSG_UNREAD, and hideOnTalkList is stored as TalkListHide.
            MsgParsers.MsgBufWarp buf = new MsgParsers.MsgBufWarp
            {
                To = to,
                MsgType = talkType,
                Refer = refer,
                Sender = sender ?? CreateCurSendUser(),
                PlayStatus = isPlayed ? PlayStatus.MSG_PLAYED : PlayStatus.MSG_NOT_PLAYED,
                ReadStatus = isRead ? ReadStatus.MSG_READ : ReadStatus.MSG_UNREAD,
                TalkListHide = hideOnTalkList
            };
            ImParserLogic.Get().FillBufContent(msg, buf);

            msg.Buf = buf;
            // Saving happens on the worker pool; InsertLocalMsgTask reports the result through
            // listener, with the saved ids copied onto msg on success.
            ImWorkerPool.Get().RunTask(new InsertLocalMsgTask(msg, listener));
        }

        private void RealSendMsg(Msg.ImMessage msg, ISendMsgListener listener)
        {
            // The caller's listener is always wrapped, even when null, so the global send
            // listeners hear about every send made here.
            ImWorkerPool.Get().RunTask(new SendMsgTask(msg, new SendMsgListenerWarp(listener, this)));
        }

        public void ReSendMsg(Msg.ImMessage msg, ISendMsgListener listener = null)
        {

            if (msg == null) throw new ArgumentNullException(nameof(msg));
            // Resend reuses the buffer from an earlier SendMsg or InsertLocalMsg as it is;
            // content, recipient and sender are not rebuilt.
            if (msg.Buf == null) throw new ArgumentNullException("msg.Buf");

            RealSendMsg(msg, listener);
        }

        public void RegReceiveMsgCallback(IReceiveMsgListener listener)
        {
            _receiveMsgCbList.Add(listener);
        }

        public void UnRegReceiveMsgCallback(IReceiveMsgListener listener)
        {
            _receiveMsgCbList.Remove(listener);
        }

        public void FetchHistoryMessages(
            ImUser user,
            long lastMsgLocalId,
            int maxCount,
            IFetchHistoryMsgListener listener,
            bool isTimeDesc = true)
        {
            // An invalid id is also reported with ArgumentNullException, the same exception as a
            // null user.
            if (user == null || user.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(user));
            }

            ImWorkerPool.Get().RunTask(
                new FetchHistoryMsgTask(user, lastMsgLocalId, maxCount,
                    new FetchHistoryMsgListenerWarp(listener), isTimeDesc)
            );
        }

        public void FetchFirstPageHistoryMessages(ImUser user, int maxCount, IFetchHistoryMsgListener listener)
        {
            if (user == null || user.CheckIdInvalid())
            {
                throw new ArgumentNullException(nameof(user));
            }

            ImWorkerPool.Get().RunTask(
                new FetchFirstPageHistoryMsgTask(user, maxCount, new FetchHistoryMsgListenerWarp(listener)
                ));
        }

        private class FetchHistoryMsgListenerWarp : IFetchHistoryMsgListener
        {
            private readonly IFetchHistoryMsgListener _proxy;

            public FetchHistoryMsgListenerWarp(IFetchHistoryMsgListener proxy)
            {
                _proxy = proxy;
            }

            public void OnFetchHistoryMsg(List<Msg.ImMessage> messages, int retCode)
            {
                // Each message gets its refer data updated before the caller sees the list. The
                // last argument is 0 for messages sent by this user and 1 for received ones.
                if (messages != null && messages.Count > 0)
                {
                    // 更新Refer
                    foreach (var msg in messages)
                    {
                        // A failure on one message is written to the console, and the loop
                        // continues with the next.
                        try
                        {
                            ImSdkMgr.ReferMgr.UpdateRefer(msg.OtherUser, msg.Refer, msg.UpdateTime, msg.IsSendBySelf ? 0 : 1);
                            ImLog.DN($"HistoryMsgUpdateRefer:{msg.UpdateTime}##{msg.Refer}##", "");
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                }

                // Called even for a null or empty list, so the caller still gets retCode.
                _proxy?.OnFetchHistoryMsg(messages, retCode);
            }
        }

        private void NotifyReceiveMsg(Msg.ImMessage msg, int errCode)
        {
            try
            {
                    // 更新Refer
                    ImLog.DN("Receive Refer:[" + msg.OtherUser?.ToStringSimple()+ "]>>"+msg.Refer, TAG);
                    // Source data is keyed by OtherUser, as in history; a null msg throws inside
                    // this try and is logged.
                    ImSdkMgr.ReferMgr.UpdateRefer(msg.OtherUser, msg.Refer, msg.UpdateTime, msg.IsSendBySelf ? 0 : 1);
            }
            catch (Exception e)
            {
                LogE("NotifyReceiveMsg # UpdateRefer", e);
                    
            }

            // log
            ImLog.D(@"Receive " + msg?.OtherUser?.ToStringSimple() + " Msg>>" + msg?.Buf?.Content, "");

            // The refer update and log above run even with no listeners; only the dispatch is
            // skipped.
            if (_receiveMsgCbList.Count <= 0)
            {
                return;
            }

            // 通知外部
            foreach (var listener in _receiveMsgCbList.Clone())
            {
                // Each listener runs in its own try block, so one throwing listener doesn't stop
                // the rest or reach the native callback.
                try
                {
                    listener?.OnReceiveMsg(msg, errCode);
                }
                catch (Exception e)
                {
                    LogE("NotifyReceiveMsg", e);
                }
            }
        }

        /// <summary>
        /// Sits between the send task and the caller's listener. For both callbacks, the global
        /// listeners run first and the per-call proxy last, each isolated by its own try block.
        /// </summary>
        private class SendMsgListenerWarp : ISendMsgListener
        {
            private readonly ISendMsgListener _proxy;
            private readonly ImMessengerLogic _logic;

            public SendMsgListenerWarp(ISendMsgListener proxy, ImMessengerLogic logic)
            {
                _proxy = proxy;
                _logic = logic;
            }

            public void OnAfterSaveMsg(Msg.ImMessage msg, int errCode)
            {
                // msg may be null here; the ?. in the log keeps it from throwing.
                LogD($"code:{errCode};;OnAfterSaveMsg:{msg?.ToStringSimple()}");
                // 通知全局监听器
                if (!_logic._globalSendMsgListeners.IsEmpty)
                {
                    foreach (var globalListener in _logic._globalSendMsgListeners.Clone())
                    {
                        try
                        {
                            globalListener?.OnAfterSaveMsg(msg, errCode);
                        }
                        catch (Exception e)
                        {
                            LogE("SendMsgListenerWarp # OnAfterSaveMsg", e);
                        }
                    }
                }

                // 通知监听器
                try
                {
                    _proxy?.OnAfterSaveMsg(msg, errCode);
                }
                catch (Exception e)
                {
                    LogE("SendMsgListenerWarp # OnAfterSaveMsg_proxy", e);
                }
            }

            public void OnSendMsgResult(Msg.ImMessage msg, int errCode)
            {
                LogD($"code:{errCode};;OnSendMsgResult:{msg?.ToStringSimple()}");
                // 通知全局监听器
                if (!_logic._globalSendMsgListeners.IsEmpty)
                {
                    foreach (var globalListener in _logic._globalSendMsgListeners.Clone())
                    {
                        try
                        {
                            globalListener?.OnSendMsgResult(msg, errCode);
                        }
                        catch (Exception e)
                        {
                            LogE("SendMsgListenerWarp # OnSendMsgResult", e);
                        }
                    }
                }

                // 通知监听器
                try
                {
                    _proxy?.OnSendMsgResult(msg, errCode);
                }
                catch (Exception e)
                {
                    LogE("SendMsgListenerWarp # OnSendMsgResult_proxy", e);
                }
            }
        }

        #endregion

        #region logic

        private static void LogD(string msg)
        {
            ImLog.D(msg, tag: TAG);
        }

        private static void LogE(string msg, Exception err = null)
        {
            ImLog.E(err, msg, tag: TAG);
        }

        #endregion
    }
}
