/*
 * Maps directory paths to values. It splits each path on Path.DirectorySeparatorChar and stores
 * one TrieNode per segment under a root with an empty segment. Empty segments are dropped, so
 * leading, trailing or doubled separators reach the same node, and segments match without regard
 * to case, as in TrieNode. Put creates any missing intermediate nodes with no value, Remove prunes
 * branches left empty, and the match methods test a path against the stored structure.
 */
using System;
using App.Core;
using Pri.LongPath;

namespace SyvoNor.DataStructure
{
    /// <summary>
    /// 路径Trie树的封装
    /// 主要用于存储按目录分隔符分隔的目录序列
    /// </summary>
    public class PathTrie<V> where V : class
    {
        /// <summary>
        /// Trie树
        /// </summary>
        private readonly TrieNode<V> tree;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PathTrie()
        {
            this.tree = new TrieNode<V>(null, "");
        }

        /// <summary>
        /// 将 path 插入到Trie树中
        /// </summary>
        public void Put(string path, V value)
        {
            if (path == null)
            {
                throw new ArgumentNullException();
            }

            var node = this.tree;
            foreach (var p in path.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.GetOrAddChild(p);
            }

            node.Value = value;
        }

        /// <summary>
        /// 查找 path 在 Trie 树中对应的节点
        /// </summary>
        private TrieNode<V> lookupNode(string path)
        {
            var node = this.tree;
            foreach (var p in path.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries))
            {
                node = node.GetChild(p);
                if (node == null)
                {
                    return null;
                }
            }

            return node;
        }

        /// <summary>
        /// 删除 path 所指向的值
        /// </summary>
        public bool Remove(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException();
            }

            var node = this.lookupNode(path);
            if (node == null)
            {
                return false;
            }

            node.Value = null;

            // Climbs from the cleared node and deletes each node that now has neither a value nor
            // children. It stops at the root or at the first node still in use. After only
            // Put("a\b\c"), Remove("a\b\c") deletes c, then b, then a.
            while (node != this.tree && !node.HasValue() && node.ChildCount() == 0)
            {
                var nodeKey = node.Segment;
                node = node.Parent;
                node.RemoveChild(nodeKey);
            }

            // True means the node existed, even if it held no value.
            return true;
        }

        /// <summary>
        /// 获取 path 所指向的值
        /// </summary>
        public V Get(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException();
            }

            var node = this.lookupNode(path);
            if (node == null)
            {
                return null;
            }

            return node.Value;
        }

        /// <summary>
        /// 检查 path 是否被 trie 里任何节点前缀匹配
        /// </summary>
        public bool PrefixMatch(string path)
        {
            if (path == null)
            {
                return false;
            }

            // True when path names an existing node, meaning path equals or is a prefix of some
            // inserted path; a path with no segments resolves to the root and matches.
            return this.lookupNode(path) != null;
        }

        /// <summary>
        /// 检查 path 是否被 trie 里任何节点完全匹配
        /// </summary>
        public bool FullyAssociateMatch(string path)
        {
            if (path == null)
            {
                return false;
            }

            var node = this.tree;
            var pathList = path.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < pathList.Length; ++i)
            {
                var p = pathList[i];

                node = node.GetChild(p);
                if (node == null)
                {
                    return false;
                }

                // Stops at the first segment that carries a value: with a value stored at C:\data,
                // the path C:\data\x\y matches here.
                if (node.HasValue())
                {
                    return true;
                }

                // 已经遍历完整个 pathList
                if (i == pathList.Length - 1)
                {
                    // Reaching the last segment also succeeds even when no node along the way
                    // holds a value; a path with no segments skips the loop and returns false.
                    return true;
                }
            }

            return false;
        }
    }
}
