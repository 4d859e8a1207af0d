/*
 * Declares the P/Invoke surface of WChatCPPLib.dll that WChatCpp uses: delegate types that native
 * code calls back through, and the imported functions. Every import uses the Cdecl convention with
 * ANSI string marshalling, while every callback delegate is declared StdCall, so the native
 * library must call each callback with that convention. Structured data crosses as protobuf bytes:
 * outgoing as byte[] arguments, and incoming as a pointer and length pair that WChatCpp decodes.
 * The class is private and nested in WChatCpp, so only the wrapper reaches these entry points.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace WChatCPPWarpLib
{
    public partial class WChatCpp
    {
        /// <summary>
        /// Static holder for the imports. Each extern binds by its own method name, because no
        /// EntryPoint is given.
        /// </summary>
        private static class WChatCppInner
        {
            /// <summary>
            /// 回调函数
            /// </summary>
            /// <param name="errCode"></param>
            /// <param name="errMsg"></param>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            internal delegate void ResultCb(int errCode, string errMsg);

            /// <summary>
            /// 回调函数
            /// </summary>
            /// <param name="retCode"></param>
            /// <param name="dataPtr"></param>
            /// <param name="len"></param>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void DataBufRetCb(int retCode, IntPtr dataPtr, int len);

            /// <summary>
            /// Combines an error code and ANSI message with a data pointer and length; it has the
            /// same shape as StringBufRetCb.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void DataBufRetMsgCb(int errCode, string errMsg, IntPtr dataPtr, int len);

            /// <summary>
            /// Data-only callback: a pointer and length with no result code, which is why the
            /// wrapper produces one itself.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void DataBufCb(IntPtr dataPtr, int len);

            /// <summary>
            /// 回调函数
            /// </summary>
            /// <param name="errCode"></param>
            /// <param name="errMsg"></param>
            /// <param name="dataPtr"></param>
            /// <param name="len"></param>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void StringBufRetCb(int errCode, string errMsg, IntPtr dataPtr, int len);

            /// <summary>
            /// 回调函数
            /// </summary>
            /// <param name="dataPtr"></param>
            /// <param name="len"></param>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void StringBufCb(IntPtr dataPtr, int len);

            /// <summary>
            /// 回调函数
            /// </summary>
            /// <param name="errCode"></param>
            /// <param name="errMsg"></param>
            /// <param name="value"></param>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void IntEnumRetCb(int errCode, string errMsg, int value);

            /// <summary>
            /// Single int value, with no error code or message.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void IntEnumCb(int value);

            /// <summary>
            /// Like DataBufRetCb, with an extra 64-bit unread count after the buffer.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void GetTalksCb(int retCode, IntPtr bufPtr, int bufLen, long unReadCount);

            /// <summary>
            /// Parameterless callback; nothing is marshalled when it is called.
            /// </summary>
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            public delegate void VoidCb();

            /// <summary>
            /// Registers the log callback; the delegate is turned into a function pointer at this
            /// call.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SetLogger(StringBufCb bufCb);

            
            /// <summary>
            /// A byte[] is marshalled as a pointer to its first element; no length parameter goes
            /// with it.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void Init(byte[] initInfoBuf);

            /// <summary>
            /// Receives the integer value of Define.ServerType.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SetServerLevel(int level);


            /// <summary>
            /// A C# long is 64-bit, so the native parameter has to be a 64-bit integer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SetHttpExtendFlag(long flag);

            /// <summary>
            /// A bool defaults to a 4-byte Win32 BOOL in P/Invoke marshalling.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SetNetworkStatus(bool hasNet);

            /// <summary>
            /// The strings are converted to ANSI char pointers for this call; characters outside
            /// the current code page do not survive that conversion.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void LoginAsync(string userId, int userSource, string deviceId, string authToken,
                string imToken, ResultCb cb);

            /// <summary>
            /// Replies through DataBufRetCb with a serialized MsgList.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetFirstUnreadPageAsync(string toId, int toSource, int count, DataBufRetCb cb);


            /// <summary>
            /// Takes the serialized Msg and replies with a buffer that WChatCpp parses as a Msg.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SendAsync(byte[] msgPbData, DataBufRetCb cb);


            /// <summary>
            /// Replies with a serialized Talk on success.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetTalkAsync(string toId, int toSource, DataBufRetCb cb);

            /// <summary>
            /// Takes no arguments and has no callback.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void Cleanup();

            /// <summary>
            /// Only a result delegate is passed; no credentials.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void ReLoginAsync(ResultCb cb);

            /// <summary>
            /// Listener receives code, message and an int value.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegConnectionCb(IntEnumRetCb cb);

            /// <summary>
            /// Listener receives a pointer and length only.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegRecvMsgCb(DataBufCb cb);

            /// <summary>
            /// Listener receives a StringMsg buffer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegRecvCmdCb(StringBufCb bufCb);


            /// <summary>
            /// Listener receives a TalkList buffer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegTalkChangeCb(DataBufCb cb);

            /// <summary>
            /// Listener takes no arguments.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegContactsChangeCb(VoidCb cb);

            /// <summary>
            /// Takes a serialized Msg and replies through DataBufRetCb.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SaveAsync(byte[] msgPbData, DataBufRetCb cb);

            /// <summary>
            /// Same signature as SaveAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SaveFakeMsg(byte[] msgPbData, DataBufRetCb cb);


            /// <summary>
            /// Synchronous; the final int is the code produced by SendStatusHelper.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void UpdateSendStatusWithLocalId(string otherId, int otherSource, long localId,
                int sendStatus);


            /// <summary>
            /// Identifies the message by peer id, source and localId.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void DeleteMsgAsync(string otherId, int otherSource, long localId, ResultCb cb);

            /// <summary>
            /// Synchronous; takes the peer id and source.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void ActiveTalk(string toId, int toSource);

            /// <summary>
            /// The lower-case "active" in this name must match the native export exactly.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void DeactiveTalk(string toId, int toSource);

            /// <summary>
            /// msgTypesLen gives the number of elements behind the msgTypes pointer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetTalksAsync(int[] msgTypes, uint msgTypesLen, long maxCount, GetTalksCb cb);

            /// <summary>
            /// A string[] marshals as an array of ANSI char pointers; ids[i] and sources[i]
            /// describe the same user for each i below userCount.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void DeleteTalksAsync(string[] ids, int[] sources, int userCount, ResultCb cb);


            /// <summary>
            /// Same parallel-array layout as DeleteTalksAsync, replying with a ContactList buffer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetUserInfoBatchAsync(string[] ids, int[] sources, int userCount,
                DataBufRetCb cb);

            /// <summary>
            /// Same signature as GetUserInfoBatchAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetRemoteUserInfoBatchAsync(string[] ids, int[] sources, int userCount,
                DataBufRetCb cb);

            /// <summary>
            /// Takes a contact id and source, and reports a plain result.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void AddBlackListAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Same signature as AddBlackListAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void DeleteBlackListAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Reports the state through the int value of IntEnumRetCb.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void IsBlackedAsync(string contactId, int contactSource, IntEnumRetCb cb);

            /// <summary>
            /// Takes a contact id and source, and reports a plain result.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void StarAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Same signature as StarAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void UnStarAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Synchronous, with no callback.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegistUserRefreshNotification(string contactId, int contactSource);

            /// <summary>
            /// Synchronous, with no callback.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void UnregistUserRefreshNotification(string contactId, int contactSource);

            /// <summary>
            /// Takes a contact id and source, and reports a plain result.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void AttentionAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Same signature as AttentionAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void UnAttentionAsync(string contactId, int contactSource, ResultCb cb);

            /// <summary>
            /// Both text arguments go through ANSI conversion; a null string arrives as a null
            /// pointer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RemarkAsync(string targetId, int targetSource, string guestName,
                string remarkInfo, ResultCb cb);


            /// <summary>
            /// The lower-case entry name is bound as written.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void setSilenceAsync(string toId, int toSource, int silence, ResultCb cb);

            /// <summary>
            /// The lower-case entry name is bound as written.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void setTopAsync(string toId, int toSource, int top, ResultCb cb);

            /// <summary>
            /// Synchronous, with no callback.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void AckTalkShowAsync(string toId, int toSource);

            /// <summary>
            /// Synchronous; userCount may be 0 with empty arrays.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void AckTalksShowAsync(string[] ids, int[] sources, int userCount);

            /// <summary>
            /// count is unsigned on this side.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetHistoryMsgsAsync(string otherId, int otherSource, long lastLocalId,
                uint count, DataBufRetCb cb);

            /// <summary>
            /// Same signature as GetHistoryMsgsAsync.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void GetHistoryMsgsAfterAsync(string otherId, int otherSource, long lastLocalId,
                uint count, DataBufRetCb cb);

            /// <summary>
            /// Listener receives a ContactList buffer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RegUserInfoChangedCb(DataBufCb cb);

            /// <summary>
            /// keys and values may both be null with mapSize 0.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void RequestSession(string uri, bool isGetMethod, string[] keys, string[] values,
                int mapSize, StringBufRetCb cb);

            /// <summary>
            /// Replies with error code, message and a StringMsg buffer.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void VideoCall(string toId, int toSource, string roomId,string callType, string extend, StringBufRetCb cb);
            /// <summary>
            /// The two user pairs come first, then the room and call details, then the result
            /// delegate.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void UpdateVideoCall(string senderId, int senderSource, string toId, int toSource, string roomId,
                long duration, string endDesc, int status,string callType, string extend, ResultCb cb);

            
            /// <summary>
            /// Takes a serialized DraftInfo and reports a plain result.
            /// </summary>
            [DllImport("WChatCPPLib.dll", CallingConvention = CallingConvention.Cdecl,
                CharSet = CharSet.Ansi)]
            [HandleProcessCorruptedStateExceptions]
            internal static extern void SetDraftAsync(byte[] draftInfoBuf, ResultCb cb);
        }
    }
}
