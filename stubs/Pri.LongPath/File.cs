// Stand-in for Pri.LongPath.File (long-path aware file operations): hands on to System.IO.File.
using System;
using System.IO;
using System.Text;

namespace Pri.LongPath
{
    /// <summary>
    /// Each call goes straight to System.IO.File with the path unchanged. Pri.LongPath instead adds
    /// the \\?\ prefix, so that paths past MAX_PATH work.
    /// </summary>
    public static class File
    {
        public static bool Exists(string path) => System.IO.File.Exists(path);

        public static void Delete(string path) => System.IO.File.Delete(path);

        public static void Move(string sourceFileName, string destFileName) => System.IO.File.Move(sourceFileName, destFileName);

        public static void Copy(string sourceFileName, string destFileName, bool overwrite) =>
            System.IO.File.Copy(sourceFileName, destFileName, overwrite);

        public static void Replace(string sourceFileName, string destinationFileName, string destinationBackupFileName,
            bool ignoreMetadataErrors) =>
            System.IO.File.Replace(sourceFileName, destinationFileName, destinationBackupFileName, ignoreMetadataErrors);

        public static FileStream Create(string path) => System.IO.File.Create(path);

        public static FileStream Create(string path, int bufferSize, FileOptions options) =>
            System.IO.File.Create(path, bufferSize, options);

        public static FileStream Open(string path, FileMode mode, FileAccess access) => System.IO.File.Open(path, mode, access);

        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share) =>
            System.IO.File.Open(path, mode, access, share);

        public static FileStream OpenRead(string path) => System.IO.File.OpenRead(path);

        public static byte[] ReadAllBytes(string path) => System.IO.File.ReadAllBytes(path);

        public static void WriteAllBytes(string path, byte[] bytes) => System.IO.File.WriteAllBytes(path, bytes);

        public static void WriteAllText(string path, string contents, Encoding encoding) =>
            System.IO.File.WriteAllText(path, contents, encoding);

        public static FileAttributes GetAttributes(string path) => System.IO.File.GetAttributes(path);

        public static void SetAttributes(string path, FileAttributes fileAttributes) =>
            System.IO.File.SetAttributes(path, fileAttributes);

        public static void SetLastWriteTime(string path, DateTime lastWriteTime) =>
            System.IO.File.SetLastWriteTime(path, lastWriteTime);
    }
}
