/**
 * 消息收发管理逻辑
 */

using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Command;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;
// ReSharper disable ConvertIfStatementToSwitchStatement

namespace WChatSDKLib.IM.Core
{
    /// <summary>
    /// Receives command strings pushed by the native client, turns them into ImCommand objects and
    /// fans them out to registered listeners. It also sends video-call start and update commands
    /// through the worker pool.
    /// </summary>
    public class ImCommandLogic : ICommandApi
    {
        private const string TAG = "ImCommandLogic";

        public ImCommandLogic()
        {
            // HandleCmd is the only entry point for incoming commands. It runs on whatever thread
            // the native client calls it from.
            ImSdkMgr.Get().WChat.RegRecvCmdCb(HandleCmd);
        }

        private void HandleCmd(string cmdStr)
        {
            // Null or empty strings are dropped without notifying anyone.
            if (string.IsNullOrEmpty(cmdStr))
            {
                return;
            }

            JObject cmdObj = null;

            try
            {
                cmdObj = JObject.Parse(cmdStr);
            }
            catch (Exception e)
            {
                Utils.ImLog.E(e, "RegRecvCmdCb", TAG);
            }

            // Unparseable JSON is not dropped: listeners receive an ImUnKnownCmd holding the raw
            // string.
            if (cmdObj == null)
            {
                NotifyReceivedCmd(new ImUnKnownCmd { CmdStr = cmdStr });
                return;
            }

            // A missing name falls back to "" and is looked up like any other. When ImParserLogic
            // has no type for the name, the raw string is again delivered as an ImUnKnownCmd.
            var cmdName = JsonHelper.OptString(cmdObj, CmdJsonKeys.Name, "");
            var cmdData = ImParserLogic.Get().CreateCmdInstanceByName(cmdName);
            if (cmdData == null)
            {
                NotifyReceivedCmd(new ImUnKnownCmd { CmdStr = cmdStr });
                return;
            }

            // PreUnPack fills the new instance from the parsed object before any listener sees it.
            cmdData.PreUnPack(cmdObj);

            NotifyReceivedCmd(cmdData);
        }

        private void NotifyReceivedCmd(ImCommand cmd)
        {
            if (_cmdListeners.IsEmpty)
            {
                return;
            }

            // Calls each listener from the set's Clone() result in its own try block, so one
            // throwing listener is logged and the rest still run.
            foreach (var item in _cmdListeners.Clone())
            {
                try
                {
                    item?.OnReceivedImCommand(cmd);
                }
                catch (Exception e)
                {
                    Utils.ImLog.E(e, nameof(NotifyReceivedCmd), TAG);
                }
            }
        }

        private readonly SafeHashSet<IReceiveImCommandListener> _cmdListeners = new SafeHashSet<IReceiveImCommandListener>();
        public void RegReceiveImCommandListener(IReceiveImCommandListener listener)
        {
            _cmdListeners.Add(listener);
        }

        public void UnRegReceiveImCommandListener(IReceiveImCommandListener listener)
        {
            _cmdListeners.Remove(listener);
        }

        /// <summary>
        /// 视频/音频通话：由发起方发送（支持1v1视频通话，多人音视频通话）
        /// </summary>
        public void VideoCall(ImUser to, string roomId, string callType, string extend, CommandApiHelper.OnCallResult result)
        {
            // Both a null target and one whose CheckIdInvalid is true throw ArgumentNullException
            // carrying the parameter name.
            if (to == null || to.CheckIdInvalid())
            {
                throw new ArgumentNullException($"{nameof(to)}");
            }

            if (string.IsNullOrEmpty(roomId))
            {
                throw new ArgumentNullException($"{nameof(roomId)}");
            }

            if (string.IsNullOrEmpty(callType))
            {
                throw new ArgumentNullException($"{nameof(callType)}");
            }

            // extend is not validated and is passed through as given. The native result is
            // delivered through result.Invoke.
            ImWorkerPool.Get().RunTask(() =>
            {
                ImSdkMgr.Instance.WChat.VideoCall(to, roomId, callType, extend, result.Invoke);
            });
        }

        /// <summary>
        /// 更新视频通话状态：由发起方发送(结束状态回传)
        /// </summary>
        public void UpdateVideoCall(ImUser sender, ImUser to, string roomId, int duration, string endDesc,
            int status, string callType, string extend, CommandApiHelper.OnCallUpdateResult result)
        {
            if (sender == null || sender.CheckIdInvalid())
            {
                throw new ArgumentNullException($"{nameof(sender)}");
            }

            if (to == null || to.CheckIdInvalid())
            {
                throw new ArgumentNullException($"{nameof(to)}");
            }

            if (string.IsNullOrEmpty(roomId))
            {
                throw new ArgumentNullException($"{nameof(roomId)}");
            }

            if (string.IsNullOrEmpty(callType))
            {
                throw new ArgumentNullException($"{nameof(callType)}");
            }

            // Only the two users, roomId and callType are validated. duration, status, endDesc and
            // extend are forwarded without checks.
            ImWorkerPool.Get().RunTask(() =>
            {
                ImSdkMgr.Instance.WChat.UpdateVideoCall(sender, to, roomId, duration, endDesc, status, callType,
                    extend, result.Invoke);
            });
        }
    }
}
