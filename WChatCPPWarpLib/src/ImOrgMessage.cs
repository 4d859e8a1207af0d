using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;

namespace WChatCPPWarpLib;

/// <summary>
/// 测试用文本消息: content为 {"type":"text","msg":Text}
/// </summary>
public class ImOrgMessage
{
    private const string TextType = "text";

    public ImUser Sender { get; init; }
    public ImUser To { get; init; }
    public string Text { get; init; }
    public long LocalId { get; }
    public long MsgId { get; }
    public long UpdateTime { get; }
    public Define.SendStatus SendStatus { get; }

    public ImOrgMessage()
    {
    }

    public ImOrgMessage(Msg msg)
    {
        Sender = new ImUser(msg.SenderId.ToStringUtf8(), msg.SenderSource, msg.SenderDeviceId.ToStringUtf8(),
            msg.SenderInfo.ToStringUtf8());
        To = new ImUser(msg.ToId.ToStringUtf8(), msg.ToSource, msg.ToDeviceId.ToStringUtf8(), msg.ToInfo.ToStringUtf8());
        LocalId = msg.LocalId;
        MsgId = msg.MsgId;
        UpdateTime = msg.UpdateTime;
        SendStatus = SendStatusHelper.From(msg.SendStatus);
        Text = msg.ContentType.ToStringUtf8() == TextType
            ? JObject.Parse(msg.Content.ToStringUtf8()).OptString("msg")
            : msg.Content.ToStringUtf8();
    }

    public Msg Build()
    {
        return new Msg
        {
            SenderId = Sender.Id.ToByteString(),
            SenderSource = Sender.Source,
            ToId = To.Id.ToByteString(),
            ToSource = To.Source,
            MsgType = TalkTypeHelper.Code(Define.TalkType.NORMAL),
            ContentType = TextType.ToByteString(),
            Content = new JObject { { "type", TextType }, { "msg", Text } }.ToString(Formatting.None).ToByteString(),
        };
    }

    public static List<ImOrgMessage> Parser(MsgList list)
    {
        return list == null ? new List<ImOrgMessage>() : list.Msgs.Select(msg => new ImOrgMessage(msg)).ToList();
    }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
