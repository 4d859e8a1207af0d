/*
 * Mutable message record that maps to and from the protobuf Msg. The constructor decodes each byte
 * field as UTF-8, converts status and type codes through the helper classes, and turns the flag
 * codes into booleans. Build reverses each mapping and returns a new Msg. Content is parsed to
 * JSON lazily and cached, and ShowType falls back to the type key inside that JSON. The Check
 * methods validate the receiver, the sender and the content length.
 */
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;
using WChatCPPWarpLib.PBBean;
using WChatSDKLib.IM.Core;
using WChatSDKLib.IM.Msg;
using WChatSDKLib.IM.Utils;
namespace WChatSDKLib.IM.MsgParsers
{
    // im消息包体
    public class MsgBufWarp
    {
	    /// <summary>
	    /// Compares against ImSdkMgr's current user on every read, by both id and source. A
	    /// matching id under a different source counts as someone else.
	    /// </summary>
	    internal bool IsSendBySelf => Equals(Sender.Id, ImSdkMgr.Get().CurUser.Id)
	                                  && Sender.Source == ImSdkMgr.Get().CurUser.Source;
	    #region 实体映射

	    internal ImUser Sender { get; set; }
	    internal ImUser To { get; set; }

	    internal long LocalId { get; set; }
	    internal long MsgId { get; set; }

	    internal string Content { get; set; }
	    internal string ContentType { get; set; }
	    internal long UpdateTime { get; set; }
	    internal string Refer { get; set; }

	    internal TalkType MsgType { get; set; }
	    internal long LinkMsgId { get; set; }
	    internal SendStatus SendStatus { get; set; }
	    internal ReadStatus ReadStatus { get; set; }
	    internal PlayStatus PlayStatus { get; set; }

	    internal bool TalkListHide { get; set; }
	    internal bool UnreadCountHide { get; set; }
	    internal bool IsDeleted { get; set; }

	    internal MsgBufWarp(WChatCPPWarpLib.PBBean.Msg buf)
	    {
		    // Null byte fields for ids, device ids and info become null strings here through the
		    // null-conditional calls.
		    Sender = new ImUser(buf.SenderId?.ToStringUtf8(), buf.SenderSource,
			    buf.SenderDeviceId?.ToStringUtf8(),
			    buf.SenderInfo?.ToStringUtf8());
		    To = new ImUser(buf.ToId?.ToStringUtf8(), buf.ToSource, buf.ToDeviceId?.ToStringUtf8(),
			    buf.ToInfo?.ToStringUtf8());

		    ContentType = buf.ContentType.ToStringUtf8();
		    LocalId = buf.LocalId;
		    MsgId = buf.MsgId;
		    LinkMsgId = buf.LinkMsgId;
		    UpdateTime = buf.UpdateTime;
		    Content = buf.Content.ToStringUtf8();
		    Refer = buf.Refer.ToStringUtf8();

		    MsgType = WChatCPPWarpLib.TalkTypeHelper.From(buf.MsgType);
		    SendStatus = WChatCPPWarpLib.SendStatusHelper.From(buf.SendStatus);
		    ReadStatus = WChatCPPWarpLib.ReadStatusHelper.From(buf.ReadStatus);
		    PlayStatus = WChatCPPWarpLib.PlayStatusHelper.From(buf.PlayStatus);

		    // Only the value 1 counts as true; any other code is false.
		    TalkListHide = buf.TalkListHide == 1;
		    UnreadCountHide = buf.UnreadCountHide == 1;
		    IsDeleted = buf.IsDeleted == 1;
	    }

	    internal WChatCPPWarpLib.PBBean.Msg Build()
	    {
		    // Builds a fresh Msg on each call, and the booleans go back as 1 or 0.
		    return new WChatCPPWarpLib.PBBean.Msg
		    {
			    SenderId = Sender.Id.ToByteString(),
			    SenderSource = Sender.Source,
			    SenderDeviceId = Sender.DeviceId.ToByteString(),
			    SenderInfo = Sender.Info.ToByteString(),

			    ToId = To.Id.ToByteString(),
			    ToSource = To.Source,
			    ToDeviceId = To.DeviceId.ToByteString(),
			    ToInfo = To.Info.ToByteString(),

			    ContentType = ContentType.ToByteString(),
			    LocalId = LocalId,
			    MsgId = MsgId,
			    LinkMsgId = LinkMsgId,
			    UpdateTime = UpdateTime,
			    Content = Content.ToByteString(),
			    Refer = Refer.ToByteString(),

			    MsgType = WChatCPPWarpLib.TalkTypeHelper.Code(MsgType),
			    SendStatus = WChatCPPWarpLib.SendStatusHelper.ConvertBuf(SendStatus),
			    ReadStatus = WChatCPPWarpLib.ReadStatusHelper.ConvertBuf(ReadStatus),
			    PlayStatus = WChatCPPWarpLib.PlayStatusHelper.ConvertBuf(PlayStatus),

			    TalkListHide = TalkListHide ? 1 : 0,
			    UnreadCountHide = UnreadCountHide ? 1 : 0,
			    IsDeleted = IsDeleted ? 1 : 0
		    };
	    }

	    internal MsgBufWarp() {}

	    #endregion

	    #region content解释
        private JObject _contentJson;
	    /// <summary>
	    /// Parsed once and cached, so changing Content afterwards does not refresh it. Content that
	    /// is not JSON throws from JObject.Parse.
	    /// </summary>
	    public JObject ContentJson
		    => _contentJson ?? (_contentJson = JObject.Parse(Content));

        /// <summary>
        /// When ContentType is null or empty, reading this stores the content's type key into
        /// ContentType, so a later Build sends it. Example: Content {"type":"tip"} yields "tip" and
        /// sets ContentType to "tip".
        /// </summary>
        public string ShowType => string.IsNullOrEmpty(ContentType)
		    ? (ContentType = ContentJson?.OptString("type", null))
		    : ContentType;

        #endregion

	    #region 属性检查

	    public bool CheckToInvalid()
		    => To == null || To.CheckIdInvalid();

	    public bool CheckSenderInvalid()
		    => Sender == null || Sender.CheckIdInvalid();

	    private const int MAX_CONTENT_LENGTH = 4000;

	    /// <summary>
	    /// Length counts UTF-16 characters: a length of 4000 passes and 4001 fails.
	    /// </summary>
	    public bool CheckContentEmptyOrOverMax()
		    => string.IsNullOrEmpty(Content)
		       || (Content.Length > MAX_CONTENT_LENGTH);

        #endregion
        public override string ToString()
	    {
		    // Newtonsoft serializes only public members by default, so the output holds
		    // ContentJson and ShowType, and producing it parses Content.
		    return JsonConvert.SerializeObject(this);
	    }
    }

}
