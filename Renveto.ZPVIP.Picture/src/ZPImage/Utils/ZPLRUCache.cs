using System.Collections.Generic;

namespace Renveto.ZPVIP.Picture.ZPImage.Utils
{
    /// <summary>
    /// 最近最少使用缓存，超过容量时淘汰最久未用的一项
    /// </summary>
    public class ZPLRUCache<T>
    {
        private readonly int capacity;
        private readonly Dictionary<string, LinkedListNode<KeyValuePair<string, T>>> map = new Dictionary<string, LinkedListNode<KeyValuePair<string, T>>>();
        private readonly LinkedList<KeyValuePair<string, T>> list = new LinkedList<KeyValuePair<string, T>>();

        /// <summary>
        /// 当前缓存项数
        /// </summary>
        public int _size;

        public ZPLRUCache(int capacity)
        {
            this.capacity = capacity;
        }

        public T Get(string key)
        {
            LinkedListNode<KeyValuePair<string, T>> node;
            if (!map.TryGetValue(key, out node))
            {
                return default(T);
            }
            list.Remove(node);
            list.AddFirst(node);
            return node.Value.Value;
        }

        public void Set(string key, T value)
        {
            Remove(key);
            map[key] = list.AddFirst(new KeyValuePair<string, T>(key, value));
            _size++;
            if (_size > capacity)
            {
                Remove(list.Last.Value.Key);
            }
        }

        public void Remove(string key)
        {
            LinkedListNode<KeyValuePair<string, T>> node;
            if (map.TryGetValue(key, out node))
            {
                list.Remove(node);
                map.Remove(key);
                _size--;
            }
        }
    }
}
