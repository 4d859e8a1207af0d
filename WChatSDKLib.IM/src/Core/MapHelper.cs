/*
 * Extension methods over the ImParserLogic type registries. They add a key only once, find a key
 * by a bean's exact type, and create an instance for a key, turning any construction failure into
 * a logged null.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using WChatSDKLib.IM.Utils;

namespace WChatSDKLib.IM.Core
{
    internal static class MapHelper
    {


        // 尝试将映射存储起来
        public static void PutIfNot(
            this ConcurrentDictionary<string, Type> map,
            string key,
            Type valueType)
        {
            if (string.IsNullOrEmpty(key) || valueType == null)
            {
                return;
            }

            // The first registration wins: an existing key keeps its type, and null or empty keys
            // or null types are ignored above.
            if (!map.ContainsKey(key))
            {
                map[key] = valueType;
            }
        }

        // 根据指定类型查找指定数据类型
        public static string FindKeyByRegBean(
            this ConcurrentDictionary<string, Type> map,
            object bean)
        {
            if (bean == null)
            {
                return null;
            }

            Type beanType = bean.GetType();

            // With no match, FirstOrDefault returns a default KeyValuePair whose Key is null, so
            // null is returned. When several keys map to one type, the key the dictionary
            // enumerates first is returned.
            return map.FirstOrDefault(
                pair => pair.Value == beanType
            ).Key;
        }

        public static Msg.ImMessage CreateImMessageInstance(
            this ConcurrentDictionary<string, Type> map,
            string key)
        {
            if (string.IsNullOrEmpty(key) || !map.ContainsKey(key))
            {
                return null;
            }

            try
            {
                // A throwing constructor, or a registered type that fails the cast, is logged and
                // turned into null.
                return (Msg.ImMessage)Activator.CreateInstance(map[key]);
            }
            catch (Exception e)
            {
                ImLog.E(e.ToString(), ImParserLogic.Tag);
            }

            return null;
        }

        public static Command.ImCommand CreateCmdInstance(
            this ConcurrentDictionary<string, Type> map,
            string key)
        {
            if (string.IsNullOrEmpty(key) || !map.ContainsKey(key))
            {
                return null;
            }

            try
            {
                return (Command.ImCommand)Activator.CreateInstance(map[key]);
            }
            catch (Exception e)
            {
                ImLog.E(e.ToString(), ImParserLogic.Tag);
            }

            return null;
        }
    }
}
