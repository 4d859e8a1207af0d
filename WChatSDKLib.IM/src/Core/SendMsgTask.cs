/*
 * Sends one ImMessage and reports the outcome to an ISendMsgListener. Run validates the buffer,
 * stops early on cancel and refreshes the refer string. It then either sends at once when the
 * message has a positive local id, or saves it first through SaveAsync and sends from the save
 * callback. In the send paths each status change is followed by _UpdateMsgSendStatus.
 * Null-argument and native-layer exceptions are turned into error codes rather than thrown.
 */
using System;
using WChatCPPWarpLib;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.MsgParsers;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core {
    internal class SendMsgTask : BaseMsgTask {
        private readonly ImMessage _msg;
        private readonly ISendMsgListener _listener;

        public SendMsgTask(ImMessage msg, ISendMsgListener listener) {
            _msg = msg;
            _listener = listener;
        }

        /// <summary>
        /// Returns true after reporting the first failing check through OnSendMsgResult, in this
        /// order: missing buffer, invalid recipient, invalid sender, invalid content. A missing
        /// sender is first filled with the current user and rejected only if still invalid.
        /// OnAfterSaveMsg is never called for rejected messages.
        /// </summary>
        private bool CheckInvalid() {
            MsgBufWarp buf = _msg.Buf;
            if (buf == null) {
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_ARGS_EMPTY_OR_NULL));
                return true;
            }

            if (buf.CheckToInvalid()) {
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_TO_INVALID));
                return true;
            }

            if (buf.CheckSenderInvalid()) {
                buf.Sender = ImMessengerLogic.CreateCurSendUser();
            }

            if (buf.CheckSenderInvalid()) {
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_SENDER_INVALID));
                return true;
            }

            if (buf.CheckContentEmptyOrOverMax()) {
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_CONTENT_INVALID));
                return true;
            }

            return false;
        }

        public override void Run() {
            if (CheckInvalid()) {
                return;
            }

            // A cancelled message is reported with the canceled code and is neither saved nor sent.
            if (_msg.IsCancelSending) {
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_CANCELED));
                return;
            }

            try {
                // Asks ImReferApi for a refer for the recipient; on any exception it is logged and
                // sending continues with the message's existing refer.
                _msg.Refer = ImSdkMgr.ReferMgr.GetReferStrUnEmpty(_msg.To, _msg.Refer);
            } catch (Exception e) {
                ImLog.E(e);
            }

            // A positive LocalId skips saving, and the stored record is only marked sending before
            // the send. A zero or negative id goes through _SaveAndSendMsg, which copies the id
            // from the save result.
            if (_msg.LocalId > 0) {
                _msg.SendStatus = SendStatus.MSG_SENDING;
                _UpdateMsgSendStatus();
                _SendMsg();
            } else {
                _SaveAndSendMsg();
            }
        }

        private void _UpdateMsgSendStatus() {
            // Writes the buffer's status keyed by the other user and local id, so each caller sets
            // SendStatus just before calling this.
            WChat.UpdateSendStatusWithLocalId(_msg.OtherUser, _msg.Buf.LocalId, _msg.Buf.SendStatus);
        }

        private void _SaveAndSendMsg() {
            try {
                // Set before Build so the saved record starts unsent and unread.
                _msg.SendStatus = SendStatus.MSG_UNSEND;
                _msg.ReadStatus = ReadStatus.MSG_UNREAD;
                WChat.SaveAsync(_msg.Buf.Build(), (int saveCode, WChatCPPWarpLib.PBBean.Msg saveMsg) => {
                    MsgBufWarp savedBuf = ToWarpBuf(saveMsg);
                    LogD("SendMsg SaveAsync retCode:" + saveCode);
                    LogD("SendMsg SaveAsync ===>:" + savedBuf);

                    // On success the saved copy supplies LocalId, MsgId and UpdateTime; _SendMsg
                    // is started before OnAfterSaveMsg is raised.
                    if (saveCode == ErrCodeHelper.Code(ErrCode.SUCCEED)) {
                        _msg.LocalId = savedBuf.LocalId;
                        _msg.MsgId = savedBuf.MsgId;
                        _msg.UpdateTime = savedBuf.UpdateTime;
                        _msg.SendStatus = SendStatus.MSG_SENDING;
                        _UpdateMsgSendStatus();
                        _SendMsg();
                    } else {
                        // A failed save is reported only through OnAfterSaveMsg with the save
                        // code; OnSendMsgResult is not called and nothing is sent.
                        _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                        _msg.UpdateTime = TimeUtils.CurrentTimeMillis();
                    }

                    _listener.OnAfterSaveMsg(_msg, saveCode);
                });
            } catch (ArgumentNullException e) {
                LogE("_SaveAndSendMsg", e);
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _msg.UpdateTime = TimeUtils.CurrentTimeMillis();
                _listener.OnAfterSaveMsg(_msg, ErrCodeHelper.Code(ErrCode.ERR_ARGS_EMPTY_OR_NULL));
            } catch (ImDllException e) {
                LogE("_SaveAndSendMsg", e);
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _msg.UpdateTime = TimeUtils.CurrentTimeMillis();
                _listener.OnAfterSaveMsg(_msg, ErrCodeHelper.Code(ErrCode.ERR_DLL));
            }
        }

        private void _SendMsg() {
            try {
                // Checked again because cancellation can be set after Run's check, for example
                // while the save is pending.
                if (_msg.IsCancelSending) {
                    _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_SEND_MSG_CANCELED));
                    return;
                }

                LogD("_SendMsg begin");
                WChat.SendMsg(_msg.Buf.Build(), (int sendCode, WChatCPPWarpLib.PBBean.Msg sendMsg) => {
                    MsgBufWarp buf = ToWarpBuf(sendMsg);

                    LogD("_SendMsg  retCode:" + sendCode);
                    LogD("_SendMsg  ===>:" + buf);

                    // The listener gets the raw send code, and any non-success code marks the
                    // message failed. The stored status is updated before MsgId and LinkMsgId are
                    // copied from the returned buffer.
                    if (sendCode == ErrCodeHelper.Code(ErrCode.SUCCEED)) {
                        _msg.SendStatus = SendStatus.MSG_SENT;
                    } else {
                        _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                    }

                    _UpdateMsgSendStatus();
                    _msg.MsgId = buf.MsgId;
                    _msg.LinkMsgId = buf.LinkMsgId;
                    _listener.OnSendMsgResult(_msg, sendCode);
                });
            } catch (ArgumentNullException e) {
                // Unlike the save path, these failures also write the failed status through
                // _UpdateMsgSendStatus and report through OnSendMsgResult.
                LogE("_SendMsg", e);
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _UpdateMsgSendStatus();
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_ARGS_EMPTY_OR_NULL));
            } catch (ImDllException e) {
                LogE("_SendMsg", e);
                _msg.SendStatus = SendStatus.MSG_SEND_FAILED;
                _UpdateMsgSendStatus();
                _listener.OnSendMsgResult(_msg, ErrCodeHelper.Code(ErrCode.ERR_DLL));
            }
        }
    }
}
