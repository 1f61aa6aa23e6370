// Stand-in for Pri.LongPath.Path (long-path aware path helpers): hands on to System.IO.Path.
namespace Pri.LongPath
{
    /// <summary>
    /// These paths get no long-path prefix handling, unlike Pri.LongPath.
    /// </summary>
    public static class Path
    {
        public static readonly char DirectorySeparatorChar = System.IO.Path.DirectorySeparatorChar;

        public static string Combine(params string[] paths) => System.IO.Path.Combine(paths);

        public static string GetDirectoryName(string path) => System.IO.Path.GetDirectoryName(path);

        public static string GetExtension(string path) => System.IO.Path.GetExtension(path);

        public static string GetFileName(string path) => System.IO.Path.GetFileName(path);

        public static string GetFileNameWithoutExtension(string path) => System.IO.Path.GetFileNameWithoutExtension(path);

        public static string GetFullPath(string path) => System.IO.Path.GetFullPath(path);

        public static string GetRandomFileName() => System.IO.Path.GetRandomFileName();

        public static string GetTempFileName() => System.IO.Path.GetTempFileName();

        public static string GetTempPath() => System.IO.Path.GetTempPath();

        public static bool IsPathRooted(string path) => System.IO.Path.IsPathRooted(path);
    }
}
