/*
 * Shared enums for the chat library: message read, play and send states, connection state, user
 * and talk types, plus extension helpers that convert these enums to and from integer codes and
 * the protobuf types under PBBean.Msg.Types. ConnectionInfo turns a server error code and status
 * code into a single ConnectionStatus by checking them in a fixed order. Log writes each formatted
 * line to both System.Diagnostics.Trace and the console.
 */
using System;
using WChatCPPWarpLib.Bean;
using static WChatCPPWarpLib.Define;

namespace WChatCPPWarpLib
{
    /// <summary>
    /// Serves as a container for the nested enums; the using static directive above lets the helper
    /// classes below write ConnectionStatus without the Define prefix.
    /// </summary>
    public class Define
    {
        /// <summary>
        /// 火星文服务器类型
        /// </summary>
        public enum ServerType
        {
            /// <summary>
            /// Each member has an explicit value, so reordering the members does not change their
            /// integer codes.
            /// </summary>
            ONLINE = 0, TEST = 1, QATEST = 2, PREREALEASE = 3, INTEGRATE = 4, LOAD = 5
        }

        /// <summary>
        /// 读取状态
        /// </summary>
        public enum ReadStatus
        {
            /// <summary>
            /// MSG_READ takes the next value, 1; ReadStatusHelper maps both members to and from the
            /// protobuf ReadStatus and falls back to unread.
            /// </summary>
            MSG_UNREAD = 0,
            MSG_READ,
        }


        /// <summary>
        /// 播放状态
        /// </summary>
        public enum PlayStatus
        {
            /// <summary>
            /// MSG_PLAYED is 1; PlayStatusHelper maps both members to and from the protobuf
            /// PlayStatus and falls back to not played.
            /// </summary>
            MSG_NOT_PLAYED = 0, MSG_PLAYED
        };

        /// <summary>
        /// 消息发送的状态
        /// </summary>
        public enum SendStatus
        {
            /// <summary>
            /// 消息未发送
            /// </summary>
            MSG_UNSEND = 0,
            /// <summary>
            /// 消息正在发送
            /// </summary>
            MSG_SENDING,
            /// <summary>
            /// 消息发送失败
            /// </summary>
            MSG_SEND_FAILED,
            /// <summary>
            /// 消息已经发送
            /// </summary>
            MSG_SENT,
            /// <summary>
            /// 假消息 本地发送
            /// </summary>
            MSG_FAKE_MSG,
            /// <summary>
            ///纯本地显示  任何其他情况下都不能使用到这个状态
            /// </summary>
            MSG_CLIENT_ONLY,
            /// <summary>
            ///无用
            /// </summary>
            MSG_SEND_STATUS_MAX
        };


        /// <summary>
        /// IM登录状态 - 服务器返回
        /// </summary>
        public enum ConnectionStatus
        {
            /// <summary>
            /// UnKnown is -1 so it stays outside the status codes that ConnectionInfo.Status
            /// compares against; the following members number themselves DISCONNECTED 0, WAITING 1,
            /// CONNECTING 2, CONNECTED 3, KICK_OFF 4.
            /// </summary>
            UnKnown = -1,  // 未知
            DISCONNECTED = 0,  // 断开连接, 未登录
            WAITING,  // 排队等待接入
            CONNECTING,  // 正在连接
            CONNECTED,  // 连接成功
            KICK_OFF,  // 被踢下线
        }

        /// <summary>
        /// HTTP扩展标识
        /// </summary>
        public enum HttpExtendFlag : long
        {
            /// <summary>
            /// The enum is based on long, and values 1 and 2 sit in separate bits.
            /// </summary>
            EXTEND_FLAG_NONE = 0,
            EXTEND_FLAG_GROUP_MESSAGE = 1,
            EXTEND_FLAG_IP_CALL = 2, // 是否是IP号码
        };


        /// <summary>
        /// 系统应用程序状态
        /// </summary>
        public enum AppStatus
        {
            STATUS_RUNNING = 0, STATUS_SUSPENDED
        };


        /// <summary>
        /// 用户类型
        /// </summary>
        public enum UserType
        {
            /// <summary>
            /// Values run from 0 to 7 and are set explicitly, so casting a stored integer back
            /// gives the same member.
            /// </summary>
            UNKNOWN = 0,
            // 普通用户
            NORMAL = 1,
            // 中间人
            MIDDLEMAN = 2,
            // 系统用户
            SYSTEM = 3,
            // 官方用户
            OFFICIAL = 4,
            // 服务用户 - 外部
            SERVICE_EXTERNAL = 5,
            // 服务用户 - 内部
            SERVICE_INTERNAL = 6,
            // 服务用户 - 资讯
            SERVICE_INFORMATION = 7,
        }


        /// <summary>
        /// 会话类型
        /// </summary>
        public enum TalkType
        {
            /// <summary>
            /// The values are not contiguous (1 to 4, then 15 and 1005), which is why
            /// TalkTypeHelper.From checks a code before casting it.
            /// </summary>
            SYSTEM = 1,    // 系统通知
            NORMAL = 2,    // 普通会话
            OFFICIAL = 3,  // 官方
            USER_REQUEST = 4,  // 用户请求
            POSTINGS = 15,    // 个人群发
            GROUP = 1005,   // 群聊
        }


        /// <summary>
        /// 用户来源
        /// </summary>
        public enum UserSource
        {
            /// <summary>
            /// UserSourceHelper.Code returns these integers unchanged, for example JXYDT gives 7.
            /// </summary>
            NEW = 0,
            SOLVINOR = 1,
            RENVETO = 2,
            IXLAREN = 3,
            ANJUKEWEILIAO = 4,
            WUMI = 5,
            YINGCAI = 6,
            JXYDT = 7
        }



        /// <summary>
        /// Immutable snapshot of a connection report. All three properties are get-only and are set
        /// once in the constructor.
        /// </summary>
        public class ConnectionInfo
        {
            public int ECode { get; }
            public string EMsg { get; }
            public int StatusCode { get; }

            public ConnectionInfo(int eCode, string eMsg, int statusCode)
            {
                this.ECode = eCode;
                this.EMsg = eMsg;
                this.StatusCode = statusCode;
            }

            /// <summary>
            /// True when ECode equals either of the two token error codes; the same pair drives the
            /// DISCONNECTED branch in Status.
            /// </summary>
            public bool IsTokenUnAvailable()
            {
                return ECode == ErrCodeHelper.Code(ErrCode.IMTOKEN_IS_EXPIRED)
                        || ECode == ErrCodeHelper.Code(ErrCode.IMTOKEN_IS_INVALID);
            }

            /// <summary>
            /// Checked in priority order, where the first match wins: kick-off, then token errors,
            /// then the plain status codes. For example, StatusCode 3 with a token-expired ECode
            /// gives DISCONNECTED rather than CONNECTED, and StatusCode 4 gives KICK_OFF whatever
            /// ECode is.
            /// </summary>
            public ConnectionStatus Status
            {
                get
                {
                    // Either the kick-off error code or status code 4 is enough on its own, so
                    // this check must come first.
                    if (ECode == ErrCodeHelper.Code(ErrCode.YOU_HAVE_BEEN_KICKED_OFF)
                        || StatusCode == ConnectionStatusHelper.Code(ConnectionStatus.KICK_OFF))
                    {
                        return ConnectionStatus.KICK_OFF;
                    }

                    // A token error overrides any status code except kick-off.
                    if (ECode == ErrCodeHelper.Code(ErrCode.IMTOKEN_IS_EXPIRED)
                                || ECode == ErrCodeHelper.Code(ErrCode.IMTOKEN_IS_INVALID))
                    {
                        return ConnectionStatus.DISCONNECTED;
                    }

                    if (StatusCode == ConnectionStatusHelper.Code(ConnectionStatus.WAITING))
                    {
                        return ConnectionStatus.WAITING;
                    }

                    if (StatusCode == ConnectionStatusHelper.Code(ConnectionStatus.CONNECTED))
                    {
                        return ConnectionStatus.CONNECTED;
                    }

                    if (StatusCode == ConnectionStatusHelper.Code(ConnectionStatus.CONNECTING))
                    {
                        return ConnectionStatus.CONNECTING;
                    }

                    if (StatusCode == ConnectionStatusHelper.Code(ConnectionStatus.DISCONNECTED))
                    {
                        return ConnectionStatus.DISCONNECTED;
                    }

                    // Reached for any status code outside 0 to 4 that no earlier error code has
                    // matched, for example 5 or -1.
                    return ConnectionStatus.UnKnown;

                }
            }


            /// <summary>
            /// Produces a line such as "ErrCode:5;ErrMsg:x;;StatusCode:3".
            /// </summary>
            public override string ToString()
            {
                return $"ErrCode:{ECode};ErrMsg:{EMsg};;StatusCode:{StatusCode}";
            }
        }
    }


    public static class PlayStatusHelper
    {

        /// <summary>
        /// Maps by member name. Any protobuf value other than Unplayed and Played falls back to
        /// MSG_NOT_PLAYED.
        /// </summary>
        public static Define.PlayStatus From(PBBean.Msg.Types.PlayStatus status)
        {
            switch (status)
            {
                case PBBean.Msg.Types.PlayStatus.Unplayed:
                    return Define.PlayStatus.MSG_NOT_PLAYED;
                case PBBean.Msg.Types.PlayStatus.Played:
                    return Define.PlayStatus.MSG_PLAYED;
                default:
                    return Define.PlayStatus.MSG_NOT_PLAYED;
            }
        }

        /// <summary>
        /// Inverse of From, written as an extension method. A PlayStatus cast from an unnamed
        /// integer maps to Unplayed.
        /// </summary>
        public static PBBean.Msg.Types.PlayStatus ConvertBuf(this Define.PlayStatus status)
        {
            switch (status)
            {
                case Define.PlayStatus.MSG_NOT_PLAYED:
                    return PBBean.Msg.Types.PlayStatus.Unplayed;
                case Define.PlayStatus.MSG_PLAYED:
                    return PBBean.Msg.Types.PlayStatus.Played;
                default:
                    return PBBean.Msg.Types.PlayStatus.Unplayed;
            }
        }


    }


    public static class ReadStatusHelper
    {

        /// <summary>
        /// Any protobuf value other than Unread and Read falls back to MSG_UNREAD.
        /// </summary>
        public static Define.ReadStatus From(PBBean.Msg.Types.ReadStatus status)
        {
            switch (status)
            {
                case PBBean.Msg.Types.ReadStatus.Unread:
                    return Define.ReadStatus.MSG_UNREAD;
                case PBBean.Msg.Types.ReadStatus.Read:
                    return Define.ReadStatus.MSG_READ;
                default:
                    return Define.ReadStatus.MSG_UNREAD;
            }
        }

        /// <summary>
        /// Inverse of From. A ReadStatus cast from an unnamed integer maps to Unread.
        /// </summary>
        public static PBBean.Msg.Types.ReadStatus ConvertBuf(this Define.ReadStatus status)
        {
            switch (status)
            {
                case Define.ReadStatus.MSG_UNREAD:
                    return PBBean.Msg.Types.ReadStatus.Unread;
                case Define.ReadStatus.MSG_READ:
                    return PBBean.Msg.Types.ReadStatus.Read;
                default:
                    return PBBean.Msg.Types.ReadStatus.Unread;
            }
        }


    }



    public static class UserSourceHelper
    {
        public static int Code(this Define.UserSource source)
        {
            return (int)source;
        }
    }


    public static class SendStatusHelper
    {

        /// <summary>
        /// Returns the declared position, from MSG_UNSEND 0 to MSG_SEND_STATUS_MAX 6.
        /// </summary>
        public static int Code(this Define.SendStatus status)
        {
            return (int)status;
        }
        /// <summary>
        /// Maps each of the seven members to the protobuf member of matching meaning by name, not
        /// by integer value. A value cast from any other integer maps to Unsend.
        /// </summary>
        public static PBBean.Msg.Types.SendStatus ConvertBuf(this Define.SendStatus status)
        {
            switch (status)
            {
                case Define.SendStatus.MSG_SENT:
                    return PBBean.Msg.Types.SendStatus.Sent;
                case Define.SendStatus.MSG_UNSEND:
                    return PBBean.Msg.Types.SendStatus.Unsend;
                case Define.SendStatus.MSG_FAKE_MSG:
                    return PBBean.Msg.Types.SendStatus.FakeMsg;
                case Define.SendStatus.MSG_SENDING:
                    return PBBean.Msg.Types.SendStatus.Sending;
                case Define.SendStatus.MSG_CLIENT_ONLY:
                    return PBBean.Msg.Types.SendStatus.ClientOnly;
                case Define.SendStatus.MSG_SEND_FAILED:
                    return PBBean.Msg.Types.SendStatus.SendFailed;
                case Define.SendStatus.MSG_SEND_STATUS_MAX:
                    return PBBean.Msg.Types.SendStatus.Max;
                default:
                    return PBBean.Msg.Types.SendStatus.Unsend;
            }
        }



        /// <summary>
        /// Mirrors ConvertBuf, so calling ConvertBuf and then From returns the starting member for
        /// each of the seven. Unrecognized protobuf values become MSG_UNSEND.
        /// </summary>
        public static Define.SendStatus From(PBBean.Msg.Types.SendStatus status)
        {
            switch (status)
            {
                case PBBean.Msg.Types.SendStatus.Max:
                    return Define.SendStatus.MSG_SEND_STATUS_MAX;
                case PBBean.Msg.Types.SendStatus.Sending:
                    return Define.SendStatus.MSG_SENDING;
                case PBBean.Msg.Types.SendStatus.Sent:
                    return Define.SendStatus.MSG_SENT;
                case PBBean.Msg.Types.SendStatus.Unsend:
                    return Define.SendStatus.MSG_UNSEND;
                case PBBean.Msg.Types.SendStatus.ClientOnly:
                    return Define.SendStatus.MSG_CLIENT_ONLY;
                case PBBean.Msg.Types.SendStatus.FakeMsg:
                    return Define.SendStatus.MSG_FAKE_MSG;
                case PBBean.Msg.Types.SendStatus.SendFailed:
                    return Define.SendStatus.MSG_SEND_FAILED;
                default:
                    return Define.SendStatus.MSG_UNSEND;
            }
        }
    }

    public static class ConnectionStatusHelper
    {


        /// <summary>
        /// Casts without validation, so From(9) yields an unnamed ConnectionStatus with value 9; in
        /// contrast, TalkTypeHelper.From substitutes NORMAL for unknown codes.
        /// </summary>
        public static Define.ConnectionStatus From(int code)
        {
            return (ConnectionStatus)code;
        }

        /// <summary>
        /// ConnectionInfo.Status uses this to compare the raw StatusCode against each member.
        /// </summary>
        public static int Code(this Define.ConnectionStatus status)
        {
            return (int)status;
        }

    }

    public static class TalkTypeHelper
    {

        public static int Code(this Define.TalkType type)
        {
            return (int)type;
        }

        /// <summary>
        /// Returns the matching TalkType for a defined code and NORMAL for any other code. For
        /// example, 1005 gives GROUP and 0 gives NORMAL.
        /// </summary>
        public static Define.TalkType From(int code)
        {
            try
            {
                // Casting an int to an enum never throws in C#, so a code that names no member,
                // such as 7, is checked here and falls back to NORMAL below.
                if (System.Enum.IsDefined(typeof(Define.TalkType), code))
                {
                    return (Define.TalkType)code;
                }
            }
            catch (System.Exception e)
            {
                // Logs at error level with the default empty tag, then falls through to the NORMAL
                // fallback.
                Log.E($"TalkTypeHelper==>{e.ToString()}");
            }

            // Fallback value 2.
            return Define.TalkType.NORMAL;
        }
    }



    /// <summary>
    /// Static logger that sends every entry to both Trace listeners and standard output.
    /// </summary>
    public static class Log
    {
        /// <summary>  Log tag.  </summary>
        const string Tag = "WChatLib";

        /// <summary>
        /// Public tag that callers can pass as the tag argument. PrintLog still puts the fixed
        /// WChatLib tag first.
        /// </summary>
        public const string WChatCppTag = "WChatCpp";

        /// <summary>   Writes a log for error   </summary>
        ///
        /// <param name="msg">  The message.    </param>
        ///
        /// <param name="tag">  (Optional) The tag. </param>
        public static void E(string msg, string tag = "")
        {
            // Priority "E" becomes the second bracketed field of the line.
            PrintLog("E", msg, tag);
        }
        /// <summary>   Writes a log for debug   </summary>
        ///
        /// <param name="msg">  The message.    </param>
        ///
        /// <param name="tag">  (Optional) The tag. </param>
        public static void D(string msg, string tag = "")
        {
            // Priority "D" becomes the second bracketed field of the line.
            PrintLog("D", msg, tag);
        }

        private static void PrintLog(string pri, string msg, string tag = "")
        {
            // A null or empty message is replaced so the last bracket never shows up empty.
            string content = string.IsNullOrEmpty(msg) ? "empty msg!!!" : msg;
            // E("boom", "X") produces "[WChatLib][E][X][boom]". With the default tag the third
            // bracket is empty: "[WChatLib][E][][boom]".
            string res = $"[{Tag}][{pri}][{tag}][{content}]";
            System.Diagnostics.Trace.WriteLine(res);
            Console.WriteLine(res);
        }

    }

}
