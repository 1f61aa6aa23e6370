using SyvoNor.Utils;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common.Helpers
{
    /// <summary>
    /// A placeholder (mirror) sync folder is bound to a folder under the mirror root in the
    /// application data folder rather than to a folder the user chose.
    /// </summary>
    public static class MirrorHelper
    {
        public static readonly string MIRROR_ROOT = Path.Combine(DirectoryUtils.RENLENIA_APP_DATA_DIR, "mirror");

        public static bool IsPathInMirror(string path)
        {
            return !string.IsNullOrEmpty(path) && DirectoryUtils.IsDescendant(MIRROR_ROOT, path, false);
        }

        public static bool IsMirrorSandbox(NSSandbox sandbox)
        {
            return IsPathInMirror(sandbox.LocalAbsPath);
        }

        public static string GetSandboxMirrorLocation(string sandboxName)
        {
            return Path.Combine(MIRROR_ROOT, sandboxName);
        }

        /// <summary>
        /// Creates the sandbox's folder under the mirror root and returns its path.
        /// </summary>
        public static string CreateNewSandboxBindLocation(NSSandbox sandbox)
        {
            var location = GetSandboxMirrorLocation(sandbox.Name);
            Pri.LongPath.Directory.CreateDirectory(location);
            return location;
        }

        /// <summary>
        /// A path under the mirror root as the user sees it, starting at the sync folder's name;
        /// any other path is returned as it is.
        /// </summary>
        public static string ToRelativePath(string fullPath)
        {
            if (!IsPathInMirror(fullPath))
            {
                return fullPath;
            }
            return fullPath.Substring(MIRROR_ROOT.Length).TrimStart(Path.DirectorySeparatorChar);
        }
    }
}
