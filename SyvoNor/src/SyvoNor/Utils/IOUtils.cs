using System;
using log4net;
using Pri.LongPath;

namespace SyvoNor.Utils
{
    public static class IOUtils
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(IOUtils));

        /// <summary>
        /// Moves the directory with its content to targetPath, which must not exist yet.
        /// </summary>
        public static void MoveDirectory(string sourcePath, string targetPath)
        {
            Directory.Move(sourcePath, targetPath);
        }

        /// <summary>
        /// Deletes the directory with its content; a failure is logged, not thrown.
        /// </summary>
        public static void DeleteDirectoryQuietly(DirectoryInfo directory)
        {
            try
            {
                Directory.Delete(directory.FullName, true);
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed deleting directory " + directory.FullName, ex);
            }
        }

        /// <summary>
        /// Deletes the file; a failure is logged, not thrown.
        /// </summary>
        public static void DeleteFileQuietly(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                Logger.Warn("Failed deleting file " + path, ex);
            }
        }

        /// <summary>
        /// Copies the directory with its content into targetPath, overwriting files already there.
        /// </summary>
        public static void RecursiveDirectoryCopy(string sourcePath, string targetPath)
        {
            Directory.CreateDirectory(targetPath);
            foreach (var file in Directory.GetFiles(sourcePath))
            {
                File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), true);
            }
            foreach (var dir in Directory.GetDirectories(sourcePath))
            {
                RecursiveDirectoryCopy(dir, Path.Combine(targetPath, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// Copies the rest of source into target.
        /// </summary>
        public static void StreamCopy(System.IO.Stream source, System.IO.Stream target)
        {
            source.CopyTo(target);
        }

        public static void RemoveFileReadonlyAttribute(string path)
        {
            var attributes = File.GetAttributes(path);
            if ((attributes & System.IO.FileAttributes.ReadOnly) != 0)
            {
                File.SetAttributes(path, attributes & ~System.IO.FileAttributes.ReadOnly);
            }
        }
    }
}
