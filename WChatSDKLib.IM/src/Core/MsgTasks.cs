/*
 * Worker-pool tasks for message operations; they call the native WChat wrapper through BaseMsgTask
 * and report through listener callbacks. The fetch tasks load a first unread page, or a page
 * before or after a local id, and pass the converted list with the native code to their listener.
 * The insert task checks the sender, fills in the refer, saves the message locally through
 * SaveFakeMsg, and on success copies the native ids and time back onto the message.
 */
using System;
using System.IO.Ports;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Utils;
using ErrCode = WChatCPPWarpLib.Bean.ErrCode;

namespace WChatSDKLib.IM.Core
{
    /// <summary>
    /// 获取首页未读消息
    /// </summary>
    internal class FetchFirstPageHistoryMsgTask : BaseMsgTask
    {
        public FetchFirstPageHistoryMsgTask(
            ImUser user,
            int maxCount,
            IFetchHistoryMsgListener cb
        )
        {
            _user = user;
            _maxCount = maxCount;
            _cb = cb;
        }

        private readonly ImUser _user;
        private readonly int _maxCount;
        private readonly IFetchHistoryMsgListener _cb;

        public override void Run()
        {
            // The native code and converted list go to _cb unchanged. From ImMessengerLogic, _cb
            // is a FetchHistoryMsgListenerWarp, which updates refer data first.
            WChat.GetFirstUnreadPageAsync(_user, _maxCount, (code, list) =>
            {
                _cb.OnFetchHistoryMsg(
                    ImMessage.ConvertList(list),
                    code
                );
            });
        }
    }

    // 拉取消息
    internal class FetchHistoryMsgTask : BaseMsgTask
    {
        public FetchHistoryMsgTask(
            ImUser user,
            long lastMsgLocalId,
            int maxCount,
            IFetchHistoryMsgListener cb,
            bool isTimeDesc
        )
        {
            _user = user;
            _lastMsgLocalId = lastMsgLocalId;
            _maxCount = maxCount;
            _cb = cb;
            _isTimeDesc = isTimeDesc;
        }

        private readonly ImUser _user;
        private readonly long _lastMsgLocalId;
        private readonly int _maxCount;
        private readonly IFetchHistoryMsgListener _cb;
        private readonly bool _isTimeDesc;

        public override void Run()
        {
            try
            {
                // true fetches with GetHistoryMsgsAsync, false with GetHistoryMsgsAfterAsync; both
                // are anchored at _lastMsgLocalId and limited to _maxCount.
                if (_isTimeDesc)
                {
                    WChat.GetHistoryMsgsAsync(_user, 
                        _lastMsgLocalId, 
                        _maxCount,
                        FetchMsgListCb);
                }
                else
                {
                    WChat.GetHistoryMsgsAfterAsync(_user,
                        _lastMsgLocalId,
                        _maxCount,
                        FetchMsgListCb);
                }
            }
            catch (Exception e)
            {
                LogE("FetchHistoryMsgTask", e);
                // A throw while starting the native call is reported as ERR_DLL with a null list,
                // so the listener is still called.
                _cb.OnFetchHistoryMsg(null, ErrCodeHelper.Code(ErrCode.ERR_DLL));
            }
        }

        private void FetchMsgListCb(int code, MsgList list)
        {
            _cb.OnFetchHistoryMsg(
                ImMessage.ConvertList(list),
                code
            );
        }
    }

    internal class InsertLocalMsgTask : BaseMsgTask
    {
        public InsertLocalMsgTask(
            ImMessage msg,
            InsertLocalMsgListener listener
        )
        {
            _msg = msg;
            _listener = listener;
        }

        private readonly ImMessage _msg;
        private readonly InsertLocalMsgListener _listener;

        public override void Run()
        {
            try
            {
                // 检查是否ser为空
                if (_msg.Buf.CheckSenderInvalid())
                {
                    // A message whose sender check fails gets ERR_SEND_MSG_SENDER_INVALID and is
                    // never saved.
                    _listener?.OnInsertLocalMsgResult(
                        _msg,
                        ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_SENDER_INVALID)
                    );
                    return;
                }

                // 此处为插入消息
                // 补充Refer
                try
                {
                    // Refer is looked up by recipient. If the lookup throws, the message is still
                    // saved with its own Refer.
                    _msg.Refer = ImSdkMgr.ReferMgr.GetReferStrUnEmpty(_msg.To, _msg.Refer);
                }
                catch (Exception e)
                {
                    ImLog.E(e);
                }

                WChat.SaveFakeMsg(_msg.Buf.Build(), (code, fakeMsg) =>
                {
                    // The saved buffer is converted in every case, but its ids and time are copied
                    // onto _msg only on success; the listener gets the code either way.
                    var fakeBuf = ToWarpBuf(fakeMsg);
                    if (code == ErrCodeHelper.Code(ErrCode.SUCCEED))
                    {
                        _msg.LocalId = fakeBuf.LocalId;
                        _msg.MsgId = fakeBuf.MsgId;
                        _msg.UpdateTime = fakeBuf.UpdateTime;
                    }
                    _listener?.OnInsertLocalMsgResult(_msg, code);
                });
            }
            catch (ArgumentNullException e)
            {
                LogE("SaveFakeMsg", e);
                // Both catch blocks mark the message failed and stamp it with the current time
                // before telling the listener; they differ only in the error code.
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _msg.UpdateTime = TimeUtils.CurrentTimeMillis();
                _listener?.OnInsertLocalMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_ARGS_EMPTY_OR_NULL));
            }
            catch (ImDllException e)
            {
                LogE("SaveFakeMsg", e);
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _msg.UpdateTime = TimeUtils.CurrentTimeMillis();
                _listener?.OnInsertLocalMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_DLL));
            }
        }
    }
}
