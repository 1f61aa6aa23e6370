/*
 * Holds a sandbox's id, magic value and local absolute path as a JSON-serializable value. Unless
 * UNC paths are allowed, the path must pass a normalization check. Equality and hashing compare
 * the path ignoring case, plus id and magic, so instances differing only in path letter case are
 * equal and hash alike. The == and != operators route through Equals.
 */
using Renlenia.Common.Helpers;
using Pri.LongPath;
using System;
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class NSSandbox
    {
        [JsonProperty]
        readonly long id;

        [JsonProperty]
        readonly long magic;

        [JsonProperty]
        readonly string localAbsPath;

        /// <summary>网络路径（UNC）都相当于 remote path</summary>
        public NSSandbox(long id, long magic, string localAbsPath, bool allowUncPath = false)
        {
            // With UNC paths allowed, the normalization check is skipped. Otherwise a path that
            // DirectoryUtils reports as not normalized throws ArgumentException.
            if (!allowUncPath)
            {
                //宽松检查
                if (!DirectoryUtils.IsNormalized(localAbsPath, Path.DirectorySeparatorChar))
                    throw new ArgumentException(localAbsPath + " 不规范的地址");
            }

            this.id = id;
            this.magic = magic;
            this.localAbsPath = localAbsPath;
        }

        public long ID => id;

        public long Magic => magic;

        public string LocalAbsPath => localAbsPath;

        /// <summary>
        /// Builds a new SandboxIdentifier on each access, which applies that constructor's id &gt;=
        /// 0 check.
        /// </summary>
        public SandboxIdentifier Identifier => new SandboxIdentifier(id, magic);

        /// <summary>
        /// The last segment of the local path.
        /// </summary>
        public string Name => Path.GetFileName(localAbsPath);

        /// <summary>是否是占位沙盒</summary>
        public bool IsPlaceHolder => MirrorHelper.IsMirrorSandbox(this);

        public string ToJson()
        {
            return JsonUtils.SerializeObject(this);
        }

        public static NSSandbox FromJson(string js)
        {
            return JsonUtils.DeserializeObject<NSSandbox>(js);
        }

        public override String ToString()
        {
            return string.Format("({0}, id:{1})", localAbsPath, id);
        }

        public override bool Equals(object obj)
        {
            if ((object)this == obj)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            if (GetType() != obj.GetType())
            {
                return false;
            }

            NSSandbox other = (NSSandbox) obj;

            // The invariant-culture ignore-case comparison matches the hash, which lowercases each
            // character, so equal instances also get equal hashes.
            if (!localAbsPath.Equals(other.localAbsPath, StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            if (id != other.id)
            {
                return false;
            }

            if (magic != other.magic)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int PRIME = 31;

            int result = 1;

            // 忽略大小写计算hashcode
            foreach (var c in localAbsPath)
            {
                // Folds the path in Java-style with prime 31, lowercasing each character. For the
                // path "A" the result is 31 * 1 + 'a' (97) = 128.
                result = PRIME * result + char.ToLower(c);
            }

            // Each long is reduced to 32 bits by XORing its high half into its low half before it
            // is mixed in.
            result = PRIME * result + (int) (id ^ (id >> 32));
            result = PRIME * result + (int) (magic ^ (magic >> 32));

            return result;
        }

        /// <summary>
        /// The static object.Equals handles null on either side before it calls the override, so
        /// null == null is true.
        /// </summary>
        public static bool operator ==(NSSandbox s1, NSSandbox s2)
        {
            return Equals(s1, s2);
        }

        public static bool operator !=(NSSandbox s1, NSSandbox s2)
        {
            return !(s1 == s2);
        }
    }
}
