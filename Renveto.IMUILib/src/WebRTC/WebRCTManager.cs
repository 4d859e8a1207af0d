using System;
using System.Linq;
using System.Windows;
using CommonServiceLocator;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Renveto.IMUILib.Events;
using Renveto.ZPVIP.UserControls;
using WChatCPPWarpLib.Bean;
using WChatSDKLib.IM;
using WChatSDKLib.IM.Command;
using ZLog = Renveto.ZPVIP.Protocol.ZLog;

namespace Renveto.IMUILib.WebRTC
{
    /// <summary>
    /// 视频面试：发起、接听和结束通话，通话页面在VideoWindow中
    /// </summary>
    public static class WebRCTManager
    {
        private const string TAG = "WebRCTManager";

        /// <summary>
        /// 收到对方的通话指令，弹出被叫窗口
        /// </summary>
        public static void receiveCall(ImCommand cmd)
        {
            var callCmd = cmd as ImCallCmd;
            if (callCmd == null || string.IsNullOrEmpty(callCmd.RoomId) || callCmd.SenderId == ImSdkMgr.Get().CurUser.Id)
            {
                return;
            }
            ZLog.Log.Debug("收到视频通话：" + callCmd.RoomId, TAG);
            ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
            {
                // 通话中不再弹出新的来电
                if (VideoWindow.isChatRoomActive)
                {
                    return;
                }
                var args = new JObject
                {
                    { "roomid", callCmd.RoomId },
                    { "user_id", callCmd.SenderId },
                    { "user_source", callCmd.SenderSource },
                    { "user_name", callCmd.SenderName },
                    { "user_header", callCmd.SenderUrl },
                    { "call_type", callCmd.CallType }
                };
                VideoWindow.ShowTerminate(args);
            });
        }

        /// <summary>
        /// 向当前聊天对象发起视频面试，先向服务端确认可以发起
        /// </summary>
        public static void openVideoCall(string name, string uid, string header)
        {
            if (VideoWindow.isChatRoomActive)
            {
                MessageToastManager.ShowMessage("正在视频通话中");
                return;
            }
            new CheckVideoTask(uid).OnSuccess(response =>
            {
                ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
                {
                    var args = new JObject
                    {
                        { "user_id", uid },
                        { "user_source", (int)WChatCPPWarpLib.Define.UserSource.RENVETO },
                        { "user_name", name },
                        { "user_header", header }
                    };
                    VideoWindow.ShowOriginal(args);
                });
            }).OnFail(exception =>
            {
                ZPVIP.Utils.Utils.InvokeOnUIThread(() => MessageToastManager.ShowMessage(exception.Message));
            }).ExecGet();
        }

        /// <summary>
        /// 通话结束：上报结果，在聊天中插入通话消息，关闭窗口
        /// </summary>
        public static void handleEndVideoEvent(JObject args)
        {
            UpdateVideoCall(args);
            var param = new VideoPubParams
            {
                Content = args?["content"]?.ToString(),
                Cuid = args?["user_id"]?.ToString(),
                Source = args?["user_source"]?.ToObject<int>() ?? 0,
                SendBySelf = args?["send_by_self"]?.ToObject<bool>() ?? false
            };
            ZPVIP.Utils.Utils.InvokeOnUIThread(() =>
            {
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<VideoEndPubEvent>().Publish(param);
                CloseVideoWindow();
            });
        }

        /// <summary>
        /// 通话未接通就中断：上报结果，关闭窗口
        /// </summary>
        public static void interruptRoom(JObject args)
        {
            UpdateVideoCall(args);
            ZPVIP.Utils.Utils.InvokeOnUIThread(CloseVideoWindow);
        }

        private static void UpdateVideoCall(JObject args)
        {
            if (args?["room_id"] == null || args["user_id"] == null)
            {
                return;
            }
            var to = new ImUser(args["user_id"].ToString(), args["user_source"]?.ToObject<int>() ?? 0);
            ImSdkMgr.Get().Command.UpdateVideoCall(ImSdkMgr.Get().CurUser, to, args["room_id"].ToString(),
                args["duration"]?.ToObject<int>() ?? 0, args["end_desc"]?.ToString() ?? "",
                args["status"]?.ToObject<int>() ?? 0, args["call_type"]?.ToString() ?? "", "",
                (errCode, errMsg) => ZLog.Log.Debug("更新通话结果：" + errCode + " " + errMsg, TAG));
        }

        private static void CloseVideoWindow()
        {
            Application.Current?.Windows.OfType<VideoWindow>().FirstOrDefault()?.Close();
        }
    }
}
