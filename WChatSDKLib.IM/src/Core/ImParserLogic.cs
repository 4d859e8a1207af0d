/*
 * Keeps two registries: one maps message show types to ImMessage subclasses, the other maps
 * command names to ImCommand subclasses. They are used to turn messages into buffer content and
 * native buffers back into messages. The single instance comes from Get, whose constructor
 * registers the built-in types, so those keys are taken before any caller registers its own.
 * Outgoing messages are packed into JSON by FillBufContent. Incoming native messages are matched
 * by show type in ToMessage, created through their parameterless constructor, and unpacked from
 * the buffer's JSON.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Reflection;
using WChatSDKLib.IM.Interface;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core
{
    sealed class ImParserLogic : ImParserApi
    {
        internal const string Tag = "ImParserLogic";

        #region api

        private readonly ConcurrentDictionary<string, Type> _msgParsers = new ConcurrentDictionary<string, Type>();
        private readonly ConcurrentDictionary<string, Type> _commandParsers = new ConcurrentDictionary<string, Type>();

        private ImParserLogic()
        {
            RegCommMessageParsers();
            RegCommCommandParsers();
        }

        private void RegCommCommandParsers()
        {
            // The built-in command type; callers can add more through RegCommandParser.
            RegCommandParser("CALL", typeof(Command.ImCallCmd));

        }

        private void RegCommMessageParsers()
        {
            RegMessageParser("text", typeof(Msg.ImTextMsg));
            RegMessageParser("image", typeof(Msg.ImImageMsg));
            RegMessageParser("tip", typeof(Msg.ImTipMsg));
            RegMessageParser("renveto_card", typeof(Renveto.IMUILib.ImSdk.Msgs.ImCardMsg));
            // Built-ins are added first, and PutIfNot keeps the first type for a key, so a later
            // RegMessageParser with "text" is silently ignored.
            RegMessageParser("universal_card2", typeof(Msg.ImUniversalCard));
        }

        private const string REG_PARSER_ERR_MSG = "Your registered message must be subclass of ImMessage!!!";
        public void RegMessageParser(string msgType, Type msgClassType)
        {
            if (msgClassType == null)
            {
                throw new ArgumentNullException(nameof(msgClassType));
            }

            if (!msgClassType.IsSubclassOf(typeof(Msg.ImMessage)))
            {
                throw new ArgumentException(REG_PARSER_ERR_MSG, nameof(msgClassType));
            }

            // GetConstructor(Type.EmptyTypes) finds only public instance constructors, so a type
            // with only a non-public parameterless constructor is rejected. This matches the
            // Activator.CreateInstance call used to build instances later.
            if (msgClassType.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new Errors.ImNotFoundParameterLessConstructor();
            }

            // A null or empty msgType is dropped by PutIfNot without an error, after the type
            // checks have passed.
            _msgParsers.PutIfNot(msgType, msgClassType);
        }

        private const string REG_PARSER_ERR_CMD = "Your registered Command must be subclass of ImCommand!!!";
        public void RegCommandParser(string cmdName, Type cmdClassType)
        {
            if (cmdClassType == null)
            {
                throw new ArgumentNullException(nameof(cmdClassType));
            }

            if (!cmdClassType.IsSubclassOf(typeof(Command.ImCommand)))
            {
                throw new ArgumentException(REG_PARSER_ERR_CMD, nameof(cmdClassType));
            }

            if (cmdClassType.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new Errors.ImNotFoundParameterLessConstructor();
            }

            _commandParsers.PutIfNot(cmdName, cmdClassType);
        }

        private static readonly object SLock = new object();
        private static ImParserLogic _sParser = null;

        #endregion

        #region logic

        internal MsgParsers.MsgBufWarp FillBufContent(Msg.ImMessage message, MsgParsers.MsgBufWarp bufWarp)
        {
            var json = new JObject();
            // PrePack writes the message's fields into the empty JObject. The serialized JSON
            // becomes the content, and ShowType becomes the content type.
            message.PrePack(json);

            bufWarp.Content = json.ToString();
            bufWarp.ContentType = message.ShowType;

            return bufWarp;
        }

        internal Msg.ImMessage ToMessage(WChatCPPWarpLib.PBBean.Msg buf)
        {
            if (buf == null)
            {
                ImLog.E("ToMessage buf is null!!!", Tag);
                return null;
            }

            MsgParsers.MsgBufWarp bufWarp = new MsgParsers.MsgBufWarp(buf);

            string showType = bufWarp.ShowType;

            // Unknown or empty show types, and types whose construction throws, both give null
            // here and fall back to ImUnKnownMsg, so ToMessage returns null only for a null buf.
            Msg.ImMessage message = _msgParsers.CreateImMessageInstance(showType);
            if (message == null)
            {
                ImLog.E("ToMessage get parser is null, unknown showType:" + showType, Tag);
                message = new Msg.ImUnKnownMsg();
            }
            else
            {
                ImLog.DN("ToMessage get parser is:" + message.GetType()?.FullName, Tag);
            }

            // Buf is set before PreUnPack, so unpacking code can read the buffer fields as well as
            // ContentJson.
            message.Buf = bufWarp;
            message.PreUnPack(bufWarp.ContentJson);

            return message;
        }

        internal Command.ImCommand CreateCmdInstanceByName(string cmdName)
        {
            return _commandParsers.CreateCmdInstance(cmdName);
        }

        /// <summary>
        /// Double-checked lock: the inner null check keeps two threads that both saw null from
        /// building two registries.
        /// </summary>
        public static ImParserLogic Get()
        {
            if (_sParser == null)
            {
                lock (SLock)
                {
                    if (_sParser == null)
                    {
                        _sParser = new ImParserLogic();

                    }
                }
            }

            return _sParser;
        }

        /// <summary>
        /// Matches the exact runtime type, so an instance of a subclass of a registered type gets
        /// null rather than its base type's key.
        /// </summary>
        internal string FindShowTypeByMessage<T>(T msg) where T : Msg.ImMessage
        {
            return _msgParsers.FindKeyByRegBean(msg);
        }

        internal string FindNameByCommand<T>(T cmd) where T : Command.ImCommand
        {
            return _commandParsers.FindKeyByRegBean(cmd);
        }

        #endregion
    }
}
