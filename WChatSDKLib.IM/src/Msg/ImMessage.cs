/*
 * Abstract base for IM message types, where each instance wraps a MsgBufWarp that holds the
 * decoded protobuf fields. Most public properties read and write through Buf, so Buf must be set
 * before any of them is used. Convert and ConvertList hand raw Msg buffers to ImParserLogic.
 * PreUnPack reads the shared extra field and then lets the subclass read its own keys. PrePack
 * writes type and extra before the subclass adds its fields. Failures in either step are logged
 * and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.MsgParsers;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Msg
{
    public abstract class ImMessage:IDisplayDesc
    {
	    internal static ImMessage Convert(WChatCPPWarpLib.PBBean.Msg buf)
		    => ImParserLogic.Get().ToMessage(buf);

		/// <summary>
		/// Returns null rather than an empty list when bufList or its Msgs is null.
		/// </summary>
		internal static List<ImMessage> ConvertList(MsgList bufList)
		    => bufList?.Msgs?.Select(Convert).ToList();

	    internal MsgBufWarp Buf { get; set; }

		/// <summary>
		/// Not stored: ImParserLogic recomputes it on every read.
		/// </summary>
		public string ShowType => ImParserLogic
			.Get()
			.FindShowTypeByMessage(this);

		public string Extra { get; private set; } = "";

	    protected abstract void UnPack(JObject contentJson);
        protected abstract void Pack(JObject contentJson);

        public abstract string DisplayDesc();

        #region 解析
		
	    internal void PreUnPack(JObject contentJson)
	    {
		    try
		    {
		    	// A null contentJson leaves Extra null rather than empty before UnPack runs.
		    	Extra = contentJson?.OptString("extra", "");
			    UnPack(contentJson);
		    }
		    catch (Exception e)
		    {
			    ImLog.E(e.ToString(),"ImMessage PreUnPack showType:" + ShowType);
		    }
	    }

	    internal void PrePack(JObject contentJson)
	    {
		    try
		    {
			    // JObject.Add throws on an existing key, so contentJson must not already hold type
			    // or extra. After any exception, the later fields, including the subclass ones,
			    // are not written.
			    contentJson.Add("type", ShowType);
			    contentJson.Add("extra", Extra);
			    Pack(contentJson);
		    }
		    catch (Exception e)
		    {
			    ImLog.E(e.ToString(),"ImMessage PrePack showType:" + ShowType);
		    }
	    }

	    #endregion

	    #region 参数

	    /// <summary>
	    /// 是否取消发送
	    /// 针对发送中的消息生效
	    /// </summary>
	    public bool IsCancelSending { get; set; } = false;

	    /// <summary>
	    /// 发送状态
	    /// </summary>
	    public SendStatus SendStatus
	    {
		    get => Buf.SendStatus;
		    internal set => Buf.SendStatus = value;
	    }
	    /// <summary>
	    /// True only for the user's own messages whose send failed; failed received messages never
	    /// call for a resend.
	    /// </summary>
	    public bool IsNeedReSend => IsSendBySelf && IsSendFailed;
	    public bool IsSendFailed => SendStatus == SendStatus.MSG_SEND_FAILED;

	    /// <summary>
	    /// 阅读状态
	    /// </summary>
	    public ReadStatus ReadStatus
	    {
		    get => Buf.ReadStatus;
		    internal set => Buf.ReadStatus = value;
	    }
	    public bool IsRead => ReadStatus == ReadStatus.MSG_READ;
        

	    /// <summary>
	    /// （必填）客户端本地ID，用于保证消息的核对关系
	    /// </summary>
	    public long LocalId
	    {
		    get => Buf.LocalId;
		    internal set => Buf.LocalId = value;
	    }


	    /// <summary>
	    /// （选填）消息ID
	    /// </summary>
	    public long MsgId
	    {
		    get => Buf.MsgId;
		    internal set => Buf.MsgId = value;
	    }


	    /// <summary>
	    /// （必填）消息更新时间
	    /// </summary>
	    public long UpdateTime
	    {
		    get => Buf.UpdateTime;
		    internal set => Buf.UpdateTime = value;
	    } 


	    /// <summary>
	    /// （非必填）链接的Msg Id
	    /// </summary>
	    public long LinkMsgId
	    {
		    get => Buf.LinkMsgId;
		    internal set => Buf.LinkMsgId = value;
	    }


	    /// <summary>
	    /// （必填）发送者
	    /// </summary>
	    public ImUser Sender => Buf.Sender;


	    /// <summary>
	    /// （必填）接收者
	    /// </summary>
	    public ImUser To => Buf.To;

	    /// <summary>
	    /// 是否是自己发送的
	    /// </summary>
	    public bool IsSendBySelf => Buf.IsSendBySelf;

	    /// <summary>
	    /// 会话中的对方用户
	    /// </summary>
	    public ImUser OtherUser => IsSendBySelf ? To : Sender;


	    /// <summary>
	    /// （非必填）refer信息
	    /// </summary>
	    public string Refer
	    {
		    get => Buf.Refer;
		    internal set => Buf.Refer = value;
	    } 


	    /// <summary>
	    /// （必填）消息的类型
	    /// </summary>
	    public TalkType MsgType => Buf.MsgType;


	    /// <summary>
	    /// 语音消息的播放状态
	    /// </summary>
	    public PlayStatus PlayStatus => Buf.PlayStatus;


	    /// <summary>
	    /// 是否在消息列表tab隐藏
	    /// </summary>
	    public bool TalkListHide => Buf.TalkListHide;

	    #endregion

	    #region OverRide

	    public override string ToString()
	    {
		    return Buf != null ? Buf.ToString() : "";
	    }

	    public string ToStringSimple()
	    {
		    return $"{OtherUser?.ToStringSimple()}>>{Buf?.Content}";
	    }

	    public override bool Equals(object obj)
	    {
		    // Identity is the sender, receiver and LocalId. Two instances that differ only in
		    // MsgId or content compare equal.
		    if (!(obj is ImMessage m))
			    return false;

		    return Equals(Sender, m.Sender) &&
			           Equals(To, m.To) &&
			           Equals(LocalId, m.LocalId);
	    }


	    public override int GetHashCode()
	    {
		    // Combines the same three members that Equals uses, multiplying by the prime 397
		    // between steps so that swapped values hash differently.
		    return (LocalId.GetHashCode() * 397 ^ Sender.GetHashCode()) * 397 ^ To.GetHashCode();
	    }

	    #endregion
    }
}
