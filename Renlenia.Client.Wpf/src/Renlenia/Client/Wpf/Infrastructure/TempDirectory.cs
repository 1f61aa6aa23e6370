/*
 * Owns a scratch path whose contents are cleared at construction, optionally recreated as an empty
 * directory, and erased again on Dispose, so a using block leaves nothing at the path. Move
 * carries a subfolder out to its final location before disposal.
 */
using System;
using System.IO;

using log4net;

using RenleniaClient.Upgrade;
using SyvoNor.Utils;

using Directory = Pri.LongPath.Directory;
using File = Pri.LongPath.File;
using DirectoryInfo = Pri.LongPath.DirectoryInfo;

namespace Renlenia.Client.Wpf.Infrastructure
{
    public sealed class TempDirectory : IDisposable
    {
        public TempDirectory(string tempDirectoryPath, bool createNew = true)
        {
            _tempDirectoryPath = tempDirectoryPath;
            Erase(Path);

            if (createNew)
            {
                Directory.CreateDirectory(Path);
            }
        }

        public string Path => _tempDirectoryPath;

        /// <summary>
        /// Returns false and logs instead of throwing. An empty relativePath resolves to the temp
        /// root itself, moving everything. After a move, Dispose finds nothing left at the moved
        /// path.
        /// </summary>
        public bool Move(string relativePath, string targetPath)
        {
            var updateDir = System.IO.Path.Combine(Path, relativePath);
            try
            {
                if (!Directory.Exists(updateDir))
                {
                    Logger.Error("升级失败 因为升级文件夹不存在" + updateDir + "的目录不存在!");
                    return false;
                }

                if (Directory.Exists(targetPath))
                {
                    // An existing target is erased first so the moved folder replaces it instead
                    // of meeting old content.
                    Erase(targetPath);
                }

                // Missing parent directories are created so the move has somewhere to land.
                var parent = System.IO.Path.GetDirectoryName(targetPath);

                if (parent != null && !Directory.Exists(parent))
                {
                    Directory.CreateDirectory(parent);
                }

                IOUtils.MoveDirectory(updateDir, targetPath);


                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("升级过程出错 移动文件失败 " + updateDir + " --> " + targetPath, ex);
                return false;
            }
        }

        /// <summary>
        /// Handles both a directory and a plain file at the path, because callers use TempDirectory
        /// for either.
        /// </summary>
        private static void Erase(string path)
        {
            if (Directory.Exists(path))
            {
                IOUtils.DeleteDirectoryQuietly(new DirectoryInfo(path));
            }

            if (File.Exists(path))
            {
                IOUtils.DeleteFileQuietly(path);
            }
        }

        public void Dispose()
        {
            Erase(Path);
        }

        public override string ToString() => Path;
        private readonly string _tempDirectoryPath;
        private static readonly ILog Logger = LogManager.GetLogger(typeof(TempDirectory));
    }
}
