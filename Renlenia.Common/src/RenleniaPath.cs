/*
 * Represents one location inside a sandbox in two forms: a '/'-separated path rooted at "/" and
 * the matching absolute OS path. The static factories derive one form from the other by swapping
 * separators and adding or stripping sandbox.LocalAbsPath. Every factory ends in the private
 * constructor, which enforces IsNormalized. Apart from a lazily cached UTF-8 encoding, instances
 * do not change, and GetParent, GetName and the ancestor checks work only on the string form.
 * Equality, hashing and default ordering ignore case, case-sensitive overloads exist, and equality
 * also requires equal sandboxes.
 */
using log4net;
using SyvoNor.Utils;
using Pri.LongPath;
using System;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using static SyvoNor.Utils.DirectoryUtils;

namespace Renlenia.Common
{
    /// <summary>
    /// 反映了用户保险箱的相对路径。
    /// </summary>
    public class RenleniaPath : IComparable<RenleniaPath>
    {
        /// <summary>
        /// 路径本身的长度限制
        /// </summary>
        public const int MAX_LONG_PATH_LENGTH = 32000;
        /// <summary>
        /// 对文件夹而言，路径末尾带'/'的拆分长度
        /// </summary>
        public const int MAX_LONG_DIRECTORY_PATH_LENGTH = 32000;
        /// <summary>
        /// 文件名长度限制
        /// </summary>
        public const int MAX_FILENAME_LENGTH = 255;
        /// <summary>
        /// Renlenia路径中的分割符
        /// </summary>
        public const char RENLENIA_PATH_SEPCHAR = '/';
        /// <summary>
        /// Renlenia路径中的分割符的字符串表示
        /// </summary>
        public const string RENLENIA_PATH_SEPERATOR = "/";
        /// <summary>
        /// 用户在保险箱文档内的根路径
        /// </summary>
        public const string RENLENIA_ROOT_PATH = "/";
        /// <summary>
        /// 路径的最大UTF8编码字节数
        /// </summary>
        public const int MAX_UTF8BYTES_LEN = 767;

        static readonly ILog logger = LogManager.GetLogger(typeof(RenleniaPath));
        private readonly NSSandbox sandbox;

        /// <remarks>
        /// The path separator is '/'
        /// </remarks>
        private readonly string renleniaPath;
        /// <summary>
        /// Holds the OS path exactly as the factory produced it: the caller's string in
        /// FromAbsolutePath and FromObjectNotSynced, or the combined path in FromRenleniaPath.
        /// </summary>
        private readonly string absOSPath;
        /// <summary>
        /// Filled on the first call to ToRenleniaPathUTF8Bytes and returned as the same array after
        /// that.
        /// </summary>
        private byte[] renleniaPathUTF8Bytes;


        /// <summary>
        /// Every factory goes through this constructor, so any RenleniaPath that exists has passed
        /// IsNormalized with '/' as the separator.
        /// </summary>
        private RenleniaPath(NSSandbox sandbox, string renleniaPath, string absOSPath)
        {

            if (!IsNormalized(renleniaPath, RENLENIA_PATH_SEPCHAR))
                throw new ArgumentException(renleniaPath + " is not normalized");

            this.sandbox = sandbox;
            this.renleniaPath = renleniaPath;
            this.absOSPath = absOSPath;
        }

        /// <summary>
        /// IsServerAcceptable matches this against the '/'-separated string before it checks the
        /// byte length.
        /// </summary>
        public static readonly Regex SERVER_ACCEPT_PATH_PATTERN =
        // The pattern is to describe a path that server accepts.
    new Regex("^((\\/)|((([\\x31-\\x7F]|[\\xE0-\\xEF]...|[\\xC0-\\xDF]|[\\xF0-\\xFF]...)|(([\\x00-\\x5F]|[\\xC0-\\xDF]) ...|(.+?)...)+(\\/)))...)", RegexOptions.Compiled);

        public static bool IsAllowedNameChar(char c)
        {
            // Rejects the nine reserved characters listed below, control characters 0x00 to 0x1F
            // and DEL (0x7F). Every other char passes, non-ASCII ones included.
            switch (c)
            {
                case '/':
                case '\\':
                case ':':
                case '*':
                case '?':
                case '"':
                case '>':
                case '<':
                case '|':
                    return false;

                default:
                    if (c >= '\x0000' && c <= '\x001f')
                        return false;
                    if (c == '\x007F')
                        return false;

                    return true;
            }
        }

        public static RenleniaPath FromAbsolutePath(NSSandbox sandbox, string absolutePath)
        {
            // Only the length of LocalAbsPath is used, so absolutePath must already start with it.
            // For example, LocalAbsPath "C:\box" and "C:\box\a\b.txt" leave "\a\b.txt", which
            // becomes "/a/b.txt".
            var renleniaPath = absolutePath.Substring(sandbox.LocalAbsPath.Length);
            if (String.IsNullOrEmpty(renleniaPath))
            {
                renleniaPath = RENLENIA_ROOT_PATH;
            }
            else
            {
                renleniaPath = renleniaPath.Replace(Path.DirectorySeparatorChar, RENLENIA_PATH_SEPCHAR);
            }

            // If LocalAbsPath ended with a separator, the remainder would lack its leading
            // separator and end up here. The sandbox root itself leaves an empty remainder and
            // becomes "/".
            if (!renleniaPath.StartsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal))
            {
                throw new ArgumentException(
                    "Internal Error, unexpected RenleniaPath computed from absolute path: " + absolutePath);
            }

            return new RenleniaPath(sandbox, renleniaPath, absolutePath);
        }

        public static RenleniaPath FromRenleniaPath(NSSandbox sandbox, string renleniaPath)
        {
            Preconditions.CheckNotNull(sandbox);
            Preconditions.CheckArgument(!String.IsNullOrEmpty(renleniaPath));
            Preconditions.CheckArgument(renleniaPath.StartsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal));
            // A trailing '/' is allowed only for the root itself.
            Preconditions.CheckArgument(!(renleniaPath.Length > 1 &&
                                          renleniaPath.EndsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal)));

            string absOSPath = null;
            if (renleniaPath.Equals(RENLENIA_ROOT_PATH))
            {
                absOSPath = sandbox.LocalAbsPath;
            }
            else
            {
                // For example, "/a/b" drops its leading '/', becomes "a\b" with the OS separator,
                // and is joined under LocalAbsPath.
                var relPath = renleniaPath.Substring(1).Replace(RENLENIA_PATH_SEPCHAR, Path.DirectorySeparatorChar);
                absOSPath = Path.Combine(sandbox.LocalAbsPath, relPath);
            }

            return new RenleniaPath(sandbox, renleniaPath, absOSPath);
        }

        public static RenleniaPath FromRenleniaPath(NSSandbox sandbox, string dirPath, string fileName)
        {
            Preconditions.CheckArgument(!String.IsNullOrEmpty(dirPath), "dir path is null");
            Preconditions.CheckArgument(!String.IsNullOrEmpty(fileName), "dir path is null");

            Preconditions.CheckArgument(dirPath.StartsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal),
                "dir path is not a valid dir which does not start with /");
            Preconditions.CheckArgument(!(dirPath.Length > 1 &&
                                          dirPath.EndsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal)));
            Preconditions.CheckArgument(!fileName.StartsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal),
                "file name is not a valid filename which does not start with / ");

            // Avoids a double slash under the root. Dir "/" with name "x" gives "/x", and dir "/a"
            // with name "x" gives "/a/x".
            var renleniaPath = dirPath;
            if (!dirPath.Equals(RENLENIA_ROOT_PATH))
            {
                renleniaPath += RENLENIA_ROOT_PATH;
            }

            renleniaPath += fileName;

            return FromRenleniaPath(sandbox, renleniaPath);
        }

        /// <summary>
        /// 以文件未同步过来获取对象
        /// </summary>
        public static RenleniaPath FromObjectNotSynced(SandboxIdentifier identifier, string absPath, string renleniaPath,
            bool allowUncPath = false)
        {
            Preconditions.CheckNotNull(identifier, "identifier is null");
            Preconditions.CheckArgument(renleniaPath.StartsWith(RENLENIA_ROOT_PATH, StringComparison.Ordinal),
                "renlenia path " + renleniaPath + " does not start with " + RENLENIA_ROOT_PATH);
            Preconditions.CheckArgument(Path.IsPathRooted(absPath), absPath + " is not an absolute path");
            // The new sandbox takes the parent directory of absPath as its local root. Nothing
            // here checks that renleniaPath and absPath name the same item.
            return new RenleniaPath(
                new NSSandbox(identifier.ID, identifier.Magic, Path.GetDirectoryName(absPath), allowUncPath),
                renleniaPath, absPath);
        }

        public static RenleniaPath GetRoot(NSSandbox sandbox)
        {
            return FromRenleniaPath(sandbox, RENLENIA_ROOT_PATH);
        }

        /// <summary>
        /// 根据本地绝对路径返回RenleniaPath对象
        /// </summary>
        /// <param name="sandbox"></param>
        /// <param name="absLocalPath"></param>
        /// <returns></returns>
        public static RenleniaPath GetRenleniaPath(NSSandbox sandbox, string absLocalPath)
        {
            return sandbox != null ? FromAbsolutePath(sandbox, absLocalPath) : null;
        }

        /// <summary>
        /// 对路径大小写不敏感
        /// </summary>
        public override int GetHashCode()
        {
            return GetHashCode(false);
        }

        public int GetHashCode(bool caseSensitive)
        {
            var prime = 31;
            // Each char is folded with multiplier 31, starting from 31 plus the sandbox hash h.
            // For "/" that gives (31 + h) * 31 + 47. In the default unchecked context, long paths
            // wrap around int.
            var result = prime + sandbox.GetHashCode();
            for (var i = 0; i < renleniaPath.Length; i++)
            {
                // Lowercasing keeps the default hash consistent with the case-insensitive Equals.
                result = result * prime + (caseSensitive ? renleniaPath[i] : Char.ToLower(renleniaPath[i]));
            }

            return result;
        }

        /// <returns>
        /// The value contains sandbox name, renlenia path, but not the absolute os path
        /// </returns>
        public override string ToString()
        {
            return "[path: " + renleniaPath + ", sandbox: " + sandbox?.ToString() + "]";
        }

        public string ToAbsolutePath()
        {
            return absOSPath;
        }

        /// <returns>
        /// in the form of: sandbox_name/path_to_the_file
        /// </returns>
        public string ToRenleniaPathWithSandboxName()
        {
            return sandbox.Name + renleniaPath;
        }

        public string ToRenleniaPath()
        {
            return renleniaPath;
        }

        public byte[] ToRenleniaPathUTF8Bytes()
        {
            if (renleniaPathUTF8Bytes == null)
            {
                // Not synchronized: concurrent first calls may each encode, and the last write
                // wins with an equal array. Callers must not modify the returned array, because
                // later calls return it.
                renleniaPathUTF8Bytes = StringUtils.StringToUTF8Bytes(renleniaPath);
            }

            return renleniaPathUTF8Bytes;
        }

        public bool IsRoot => renleniaPath.Equals(RENLENIA_ROOT_PATH);

        public NSSandbox Sandbox => sandbox;

        private bool isAncestorOfInternal(RenleniaPath descendant, bool useServerOrder)
        {
            // Server order compares case-sensitively, while the default comparison ignores case.
            var comparisonType = useServerOrder ? StringComparison.InvariantCulture : StringComparison.InvariantCultureIgnoreCase;

            // The root counts as an ancestor of every path, itself included. Sandboxes are never
            // compared here.
            if (IsRoot) return true;
            if (renleniaPath.Length > descendant.renleniaPath.Length)
            {
                return false;
            }
            else if (renleniaPath.Length == descendant.renleniaPath.Length)
            {
                // handles the self file case
                return renleniaPath.Equals(descendant.renleniaPath, comparisonType);
            }
            else
            {
                // The next char must be '/', so "/a" is an ancestor of "/a/b" but not of "/ab".
                return descendant.renleniaPath.StartsWith(renleniaPath, comparisonType) &&
                       descendant.renleniaPath[renleniaPath.Length] == RENLENIA_PATH_SEPCHAR;
            }
        }

        public bool IsAncestorOf(RenleniaPath descendant)
        {
            return isAncestorOfInternal(descendant, false);
        }

        public bool IsAncestorOfByServerOrder(RenleniaPath descendant)
        {
            return isAncestorOfInternal(descendant, true);
        }

        /// <returns>
        /// Returns the parent path, or null if currently is root.
        /// </returns>
        public RenleniaPath GetParent()
        {
            if (IsRoot)
            {
                return null;
            }

            // For example, "/a/b" has its last '/' at index 2 and yields "/a". "/a" has it at
            // index 0 and yields the root.
            var parentSep = renleniaPath.LastIndexOf(RENLENIA_ROOT_PATH, StringComparison.Ordinal);
            if (parentSep == -1)
            {
                throw new ApplicationException(renleniaPath + " doesn't contain separator");
            }

            if (parentSep != 0)
            {
                // path is like /xx/xx
                return FromRenleniaPath(sandbox, renleniaPath.Substring(0, parentSep));
            }
            else
            {
                // path is like /xx
                return GetRoot(sandbox);
            }
        }

        public string GetName()
        {
            if (IsRoot)
            {
                return null;
            }

            var sep = renleniaPath.LastIndexOf(RENLENIA_ROOT_PATH, StringComparison.Ordinal);
            if (sep == -1)
            {
                throw new ApplicationException(renleniaPath + " doesn't contain separator");
            }

            // A path such as "/a/b/" yields "b" by cutting the trailing '/' first.
            if (sep == renleniaPath.Length - 1)
            {
                // handle the case path is like "/xxxx/"
                var temp = renleniaPath.Substring(0, renleniaPath.Length - 1);
                int lastSlash = temp.LastIndexOf(RENLENIA_ROOT_PATH, StringComparison.Ordinal);
                if (lastSlash == -1)
                {
                    throw new ApplicationException(renleniaPath + " doesn't contain separator");
                }

                return temp.Substring(lastSlash + 1);
            }
            else
            {
                return renleniaPath.Substring(sep + 1);
            }
        }

        /// <returns>
        /// Returns the extension including the dot, or an empty string if the file name does not
        /// has an extension name.
        /// </returns>
        public string GetExtension()
        {
            var name = GetName();
            if (name == null)
            {
                return "";
            }

            var idx = name.LastIndexOf(".", StringComparison.Ordinal);
            // "a.txt" gives ".txt", "a." gives "", and ".bashrc" gives ".bashrc" because the dot
            // sits at index 0.
            return (idx == -1 || idx == name.Length - 1) ? String.Empty : name.Substring(idx);
        }

        /// <summary>
        /// Detect if the path could be accepted by Renlenia server.
        /// Path length MUST satisfy that length(utf8PathBytes) &lt;= MAX_UTF8BYTES_LEN
        /// </summary>
        public bool IsServerAcceptable()
        {
            if (!SERVER_ACCEPT_PATH_PATTERN.IsMatch(ToRenleniaPath()))
                return false;
            // The second limit is 767 UTF-8 bytes, so a path of about 255 three-byte chars already
            // exceeds it.
            if (ToRenleniaPathUTF8Bytes().Length > MAX_UTF8BYTES_LEN)
                return false;
            return true;
        }

        public string[] SplitRenleniaPath()
        {
            // Empty entries are dropped, so the root gives an empty array and "/a/b" gives ["a",
            // "b"].
            return ToRenleniaPath().Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public int CompareTo(RenleniaPath o)
        {
            return CompareTo(o, false);
        }

        /// <summary>
        /// Comparison representing sort by Renlenia server order.
        /// In the order of case sensitivity.
        /// </summary>
        public int CompareTo(RenleniaPath o, bool caseSensitive)
        {
            // Uses the invariant culture with ignoreCase set to !caseSensitive, so the default
            // CompareTo treats "/A" and "/a" as equal.
            return String.Compare(renleniaPath, o.renleniaPath, !caseSensitive, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Equals(Object obj, bool caseSensitive)
        {
            if (this == obj)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // Requires the exact same runtime type, not just a RenleniaPath-compatible one.
            if (GetType() != obj.GetType())
            {
                return false;
            }

            var other = (RenleniaPath)obj;
            // Paths in different sandboxes are never equal, even when their strings match.
            if (!sandbox.Equals(other.sandbox))
            {
                return false;
            }

            return CompareTo(other, caseSensitive) == 0;
        }

        /// <remarks>
        /// It's case insensitive.
        /// </remarks>
        public override bool Equals(Object obj)
        {
            return Equals(obj, false);
        }
    }
}
