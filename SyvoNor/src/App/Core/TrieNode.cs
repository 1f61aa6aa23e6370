/*
 * Holds one segment of a tree keyed by strings. Each node keeps its own segment, a link to its
 * parent, an optional value and a map of children that is created only when first needed. Callers
 * move down with GetChild or GetOrAddChild and move back up with Parent, which lets PathTrie prune
 * emptied branches from the bottom up. A null value means the node carries nothing.
 */
using System;
using System.Collections.Generic;

namespace App.Core
{
    internal class TrieNode<V> where V: class
    {
        /// <summary>
        /// 该节点的值
        /// </summary>
        private V value;

        /// <summary>
        /// 父节点
        /// </summary>
        private readonly TrieNode<V> parent;

        /// <summary>
        /// 该节点
        /// </summary>
        private readonly string key;

        /// <summary>
        /// 子节点树
        /// </summary>
        private Dictionary<string, TrieNode<V>> subtree;

        public V Value
        {
            get
            {
                return this.value;
            }

            set
            {
                this.value = value;
            }
        }

        public TrieNode<V> Parent
        {
            get
            {
                return this.parent;
            }
        }

        public string Segment
        {
            get
            {
                return this.key;
            }
        }

        /// <summary>
        /// 获取子节点
        /// </summary>
        public TrieNode<V> GetChild(string key)
        {
            // Returns null both when this node has never had children and when no child matches;
            // the lookup uses the dictionary's case-insensitive comparer.
            if (this.subtree != null)
            {
                TrieNode<V> result = null;
                if (this.subtree.TryGetValue(key, out result))
                {
                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// 该节点是否拥有 value
        /// </summary>
        public bool HasValue()
        {
            // Setting Value to null is therefore the same as clearing it; V is limited to
            // reference types so that null is always available.
            return this.Value != null;
        }

        /// <summary>
        /// 子节点个数
        /// </summary>
        public int ChildCount()
        {
            if (this.subtree != null)
            {
                return this.subtree.Count;
            }
            return 0;
        }

        public bool HasNoChildren()
        {
            return this.ChildCount() == 0;
        }

        public bool HasChild(string key)
        {
            if (this.subtree != null)
            {
                return this.subtree.ContainsKey(key);
            }
            return false;
        }

        /// <summary>
        /// 添加孩子节点
        /// </summary>
        public TrieNode<V> GetOrAddChild(string key)
        {
            if (this.subtree == null)
            {
                // The child map ignores case under the invariant culture, so "Docs" and "docs"
                // resolve to the same child.
                this.subtree = new Dictionary<string, TrieNode<V>>(StringComparer.InvariantCultureIgnoreCase);
            }

            // 查看是否已经拥有了指定的孩子节点
            var child = this.GetChild(key);

            if (child == null)
            {
                // The new child keeps the key exactly as it was first passed in; a later call with
                // different casing returns this same node.
                child = new TrieNode<V>(this, key);
                this.subtree.Add(key, child);
            }

            return child;
        }

        public void RemoveChild(string key)
        {
            // Does nothing when there is no child map or the key is absent.
            if (this.subtree != null)
            {
                var removed = this.subtree.Remove(key);
            }
        }

        public TrieNode(TrieNode<V> parent, string key)
        {
            this.value = null;
            this.parent = parent;
            this.key = key;
        }
    }
}
