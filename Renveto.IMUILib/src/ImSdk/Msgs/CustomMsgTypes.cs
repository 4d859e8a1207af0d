/*
 * Holds the string identifiers for custom message types, each with the ZPPC_ prefix. It also holds
 * a tip-type enum whose only member is the video tip, set explicitly to 0.
 */
using System;

namespace Renveto.IMUILib.ImSdk.Msgs
{
    public static class CustomMsgTypes
    {
        #region 通用自定义消息类型

         public const String ZP_SYS_MSG = "ZPPC_SysMsg";     // 系统消息（目前给面经使用）

        public const String ResumeCard      = "ZPPC_ResumeCard";        // 简历 ZPPC_ResumeCard
        public const String VideoTip        = "ZPPC_VideoCard";         // 视频名片 ZPPC_VideoCard
        public const String VideoMsg        = "ZPPC_VideoMsg";          // 视频信息
        public const String AITip           = "ZPPC_AITip";             // AI撩撩消息体
        public const String CustomTip       = "ZPPC_CustomTip";         // 自定义消息类型

        #endregion
    }



    public enum CustomTipType
    {
        /// <summary>
        /// 发送视频消息
        /// </summary>
        CustomTipType_Video = 0,


    }
}
