// Stand-in for Pri.LongPath.Directory (long-path aware directory operations): hands on to System.IO.Directory.
namespace Pri.LongPath
{
    /// <summary>
    /// Paths pass through unchanged. Pri.LongPath instead prefixes long ones for the Win32 calls.
    /// </summary>
    public static class Directory
    {
        public static bool Exists(string path) => System.IO.Directory.Exists(path);

        public static DirectoryInfo CreateDirectory(string path)
        {
            System.IO.Directory.CreateDirectory(path);
            return new DirectoryInfo(path);
        }

        public static void Delete(string path, bool recursive) => System.IO.Directory.Delete(path, recursive);

        public static void Move(string sourceDirName, string destDirName) => System.IO.Directory.Move(sourceDirName, destDirName);

        public static string[] GetDirectories(string path) => System.IO.Directory.GetDirectories(path);

        public static string[] GetDirectories(string path, string searchPattern) =>
            System.IO.Directory.GetDirectories(path, searchPattern);

        public static string[] GetFiles(string path) => System.IO.Directory.GetFiles(path);

        public static string[] GetFileSystemEntries(string path, string searchPattern) =>
            System.IO.Directory.GetFileSystemEntries(path, searchPattern);

        public static DirectoryInfo GetParent(string path)
        {
            var parent = System.IO.Directory.GetParent(path);
            return parent == null ? null : new DirectoryInfo(parent.FullName);
        }
    }
}
