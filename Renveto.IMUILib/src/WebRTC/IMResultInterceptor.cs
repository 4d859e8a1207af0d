/*
 * Handles commands sent by the video page's scripts. OnInvoke maps each "im/..." name to a
 * VideoWindow or WebRCTManager static call and returns true when it handled the command. Unknown
 * names return false, and OnAsyncInvoke handles nothing.
 */
using Newtonsoft.Json.Linq;
using Renveto.ZPVIP.Web.Handler;

namespace Renveto.IMUILib.WebRTC
{
    using System;
    using System.Windows;
    using Renveto.ZPVIP.Commons.Passport;
    using Renveto.ZPVIP.Protocol;
    using Renveto.ZPVIP.Protocol.ZLog;
    using Renveto.ZPVIP.ServerApi;
    using Renveto.ZPVIP.UserControls;
    using Renveto.ZPVIP.Utils;
    public class IMResultInterceptor : ICmdInvokeHandler
    {

        public bool OnAsyncInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            return false;
        }

        public bool OnInvoke(Uri uri, string cmd, JObject args, JavaScriptAction jsAction)
        {
            if ("im/call_data".Equals(cmd))// 被叫tpl获取视频配置
            {
                // call_data and await_call both give the page the current window's Args, set by
                // the last ShowWindow.
                jsAction.Return = VideoWindow.getVideoWindowArgs();
                return true;
            }

            if ("im/await_call".Equals(cmd))  // 主叫待建立房间阶段获取视频配置
            {
                jsAction.Return = VideoWindow.getVideoWindowArgs();
                return true;
            }

            if ("im/finish_call".Equals(cmd)) // 结束视频对话
            {
                WebRCTManager.handleEndVideoEvent(args);
                
                return true;
            }

            if ("im/answer_call".Equals(cmd)) //接收视频对话
            {
                // Answering resizes and moves the window, so it is marshalled to the UI thread;
                // the other commands run on the calling thread.
                Utils.InvokeOnUIThread(() =>
                {
                    VideoWindow.DidConnectVideoWindow(args);
                });
                return true;
            }

            if ("im/obtain_roomData".Equals(cmd))
            {
                VideoWindow.DidCreateRoom(args);
                return true;
            }
            
            if ("im/interrupt_room".Equals(cmd)) // 中断视频对话
            {
                WebRCTManager.interruptRoom(args);
                return true;
            }

            // Returning false tells the caller that this handler did not take the command.
            return false;
        }
    }
}
