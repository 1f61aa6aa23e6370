/*
 * Caches up to a fixed number of key/value pairs and evicts the one used least recently. A linked
 * list holds the entries in order of use, with the most recent at the front. A dictionary maps
 * each key to its list node, so lookups, moves and removals avoid scanning the list. Each public
 * member takes the same lock, so the two structures never disagree.
 */
using System.Collections.Generic;

namespace SyvoNor.DataStructure
{
    public class LRUMap<TKey, TValue>
    {
        private readonly int maxEntries;
        private class CacheEntry
        {
            private readonly TKey key;
            private TValue value;

            public CacheEntry(TKey key, TValue value)
            {
                this.key = key;
                this.value = value;
            }

            public TKey Key
            {
                get { return this.key; }
            }

            public TValue Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
        }

        private readonly LinkedList<CacheEntry> lru;
        private readonly Dictionary<TKey, LinkedListNode<CacheEntry>> map;
        private readonly object syncObj = new object();

        /// <summary>
        /// 初始化一个空的 <see cref="LRUMap{TKey, TValue}"/> 类的新实例
        /// </summary>
        public LRUMap(int maxEntries)
        {
            this.maxEntries = maxEntries;
            this.lru = new LinkedList<CacheEntry>();
            // Sizes the dictionary to the capacity up front so it does not grow while filling.
            this.map = new Dictionary<TKey, LinkedListNode<CacheEntry>>(maxEntries);
        }

        /// <summary>
        /// 存储值
        /// </summary>
        public void Put(TKey key, TValue value)
        {
            lock (this.syncObj)
            {
                LinkedListNode<CacheEntry> node = null;
                if (this.map.TryGetValue(key, out node))
                {
                    // Updating an existing key counts as a use: the node moves to the front and
                    // only its value changes, so no eviction happens.
                    this.lru.Remove(node);
                    this.lru.AddFirst(node);
                    node.Value.Value = value;
                    return;
                }

                if (this.lru.Count >= this.maxEntries)
                {
                    // The evicted key is read from the tail before RemoveLast, because that entry
                    // is gone afterwards. With a capacity of 2: Put A, then Put B gives [B, A];
                    // Get A gives [A, B]; Put C drops B and gives [C, A].
                    bool removed = this.map.Remove(this.lru.Last.Value.Key);
                    this.lru.RemoveLast();
                }

                node = this.lru.AddFirst(new CacheEntry(key, value));
                this.map[key] = node;
            }
        }

        /// <summary>
        /// 获取值
        /// </summary>
        public TValue Get(TKey key)
        {
            lock (this.syncObj)
            {
                LinkedListNode<CacheEntry> node = null;
                if (this.map.TryGetValue(key, out node))
                {
                    this.lru.Remove(node);
                    this.lru.AddFirst(node);
                }

                // A missing key yields default(TValue), which cannot be told apart from a stored
                // default; ContainsKey reports presence without changing the order of use.
                return node != null ? node.Value.Value : default(TValue);
            }
        }

        /// <summary>
        /// 移除缓存值
        /// </summary>
        public void Remove(TKey key)
        {
            lock (this.syncObj)
            {
                LinkedListNode<CacheEntry> node = null;
                if (this.map.TryGetValue(key, out node))
                {
                    bool removed = this.map.Remove(key);
                    this.lru.Remove(node);
                }
            }
        }

        /// <summary>
        /// 清除所有缓存值
        /// </summary>
        public void Clear()
        {
            lock (this.syncObj)
            {
                this.map.Clear();
                this.lru.Clear();
            }
        }

        /// <summary>
        /// <see cref="LRUMap{TKey, TValue}"/> 中是否包含指定键
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            lock (this.syncObj)
            {
                return this.map.ContainsKey(key);
            }
        }

        /// <summary>
        /// <see cref="LRUMap{TKey, TValue}"/> 中元素个数
        /// </summary>
        public int Count
        {
            get
            {
                lock (this.syncObj)
                {
                    return this.map.Count;
                }
            }
        }

        public void CopyValuesTo(List<TValue> dst)
        {
            lock (this.syncObj)
            {
                // Appends values to dst in order of use, most recent first, without clearing dst.
                foreach (var n in this.lru)
                {
                    dst.Add(n.Value);
                }
            }
        }
    }
}
