using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using WChatCPPWarpLib.Bean;
using WChatCPPWarpLib.PBBean;

namespace WChatCPPWarpLib;

/// <summary>
/// 测试用会话
/// </summary>
public class ImOrgTalk
{
    public string TalkId { get; }
    public Define.TalkType TalkType { get; }
    public ImUser OtherUser { get; }
    public string Draft { get; }
    public bool Top { get; }
    public long UnreadMsgCount { get; }
    public long TalkUpdateTime { get; }
    public ImOrgMessage LastMsg { get; }

    private ImOrgTalk(Talk talk)
    {
        TalkId = talk.TalkId.ToStringUtf8();
        TalkType = TalkTypeHelper.From(talk.TalkType);
        OtherUser = new ImUser(talk.OtherId.ToStringUtf8(), talk.OtherSource);
        Draft = talk.Draft.ToStringUtf8();
        Top = talk.Top > 0;
        UnreadMsgCount = talk.UnreadMsgCount;
        TalkUpdateTime = (long)talk.TalkUpdateTime;
        if (talk.LastMsg != null)
        {
            LastMsg = new ImOrgMessage(talk.LastMsg);
        }
    }

    public static IEnumerable<ImOrgTalk> From(TalkList talks)
    {
        return talks?.Talks.Select(talk => new ImOrgTalk(talk)).ToList();
    }

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
