/*
 * Keeps several installed versions of one component side by side, each in a directory named prefix
 * + ".v" + a three-part version, and treats the highest one found as current. PrepareUpdate
 * records that version for the base class. UpdateCore downloads a package into a uniquely named
 * temp path, extracts it, and moves the result into a new version directory. DeleteOldVersions,
 * GetMaxVersion and GetMaxVersionDirectory all derive their results from rescanning the directory
 * names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using RenleniaClient.Upgrade;
using SyvoNor.Utils;
using System.Security.Cryptography;

using Path = Pri.LongPath.Path;
using Directory = Pri.LongPath.Directory;
using File = Pri.LongPath.File;
using DirectoryInfo = Pri.LongPath.DirectoryInfo;

namespace Renlenia.Client.Wpf.Infrastructure
{
    public class SimpleUpdateTask : UpdateTaskBase
    {
        public SimpleUpdateTask(string targetDirectory, string name,
                                bool useBinPrefix = true)
            : base(name)
        {
            _myAppVersionPath = useBinPrefix ? Path.Combine(targetDirectory, name) : targetDirectory;
            _versionDirectoryPrefix = useBinPrefix ? _binPrefix : name;
            _appDirRegex = new Regex(
                                     $@"^{_versionDirectoryPrefix}\.v(\d+\.\d+\.\d+)$",
                                     RegexOptions.Compiled);
        }

        /// <summary>
        /// Version 0.0 acts as the "nothing installed" result. Version's == compares values, so
        /// GetMaxVersionDirectory can test against it directly.
        /// </summary>
        public static readonly Version EmptyVersion = new Version();

        protected override bool PrepareUpdate()
        {
            base.CurrentVersion = GetMaxVersion();

            return true;
        }

        /// <summary>
        /// createNew is false, so the path is not made a directory. It is then handled as the
        /// downloaded archive's file path, and disposal erases whatever ends up there.
        /// </summary>
        protected override bool UpdateCore(UpdateInfo versionInfo)
        {
            using (var tempDirectory = new TempDirectory(
                                                         Path.Combine(Path.GetTempPath(),
                                                                      Name + "TempFolder" +
                                                                      Path.GetRandomFileName()), false))
            {
                return PrimitiveMethods.DownloadUpgradeFile(versionInfo.Url, tempDirectory.Path)
                    ? PrepareUpgradeNew(tempDirectory.Path, versionInfo.Version)
                    : false;
            }
        }


        private bool PrepareUpgradeNew(string zipPath, Version newVersion)
        {
            try
            {
                // The extraction folder sits beside the archive and is wiped and recreated first,
                // so leftovers from an earlier run cannot mix in.
                using (var unzipTempDir = new TempDirectory(zipPath +
                                                            "UnzipTempDirectory", true))
                {
                    // 解压更新 然后找到第一个子目录. 将整个目录移动到当前应用程序文件夹下.
                    SevenZipUtils.Unzip(zipPath, unzipTempDir.Path);

                    var dirs = Directory.GetDirectories(unzipTempDir.Path);
                    var files = Directory.GetFiles(unzipTempDir.Path);
                    // If the archive holds exactly one top-level folder and no loose files, that
                    // folder becomes the version directory. Otherwise the empty relative path
                    // makes Move take the whole extraction root.
                    var updateDir = (dirs.Length == 1 && files.Length == 0)
                                      ? Path.GetFileName(dirs.Single())
                                      : string.Empty;

                    var newDir = NewVersionString(newVersion);

                    return unzipTempDir.Move(updateDir, newDir);
                }
            }
            catch (System.Exception ex)
            {
                // The archive's size and SHA-256 are logged to help diagnose corrupt downloads.
                // CheckSum returns an empty string instead of throwing.
                var checksum = CheckSum(zipPath);
                var fileLength = new FileInfo(zipPath).Length;
                Logger.Error(
                    $"Error occured when updating files. Path: {zipPath}, FileLength: {fileLength}, Checksum: {checksum}",
                    ex);

                return false;
            }
        }

        /// <summary>
        /// Names that do not parse as versions, and the maximum version itself, are kept, and
        /// CanDelete can veto. With bin.v1.2.0 and bin.v1.10.0, the comparison is numeric, so
        /// 1.10.0 is the maximum and 1.2.0 is deleted.
        /// </summary>
        public void DeleteOldVersions()
        {
            if (!Directory.Exists(_myAppVersionPath))
            {
                return;
            }

            var currentVersion = GetMaxVersion();
            Directory.GetDirectories(_myAppVersionPath)
                    .Where(dir =>
                     {
                         var version = GetVersionFromPath(dir);

                         return version == null ? false : (currentVersion > version);
                     })
                    .Where(CanDelete)
                    .ToList()
                    .ForEach(
                             dir => IOUtils.DeleteDirectoryQuietly(new DirectoryInfo(dir)));
        }

        /// <summary>
        /// Returns the full path of the newest version directory, or null when none exists.
        /// </summary>
        public string GetMaxVersionDirectory()
        {
            var maxVersion = GetMaxVersion();
            return maxVersion == EmptyVersion ? null : NewVersionString(maxVersion);
        }

        /// <summary>
        /// Only the name prefix is checked here. Callers needing parsed versions go through
        /// GetVersionFromPath, which drops names that fail the stricter regex.
        /// </summary>
        public IEnumerable<string> GetAllVersionDirectories()
        {
            return Directory.Exists(_myAppVersionPath)
                    ? Directory.GetDirectories(_myAppVersionPath)
                               .Where(dir => Path.GetFileName(dir)
                                                 .StartsWith(_versionDirectoryPrefix))
                    : Enumerable.Empty<string>();
        }

        /// <summary>
        /// Subclasses override this to keep a directory that is older but still needed.
        /// </summary>
        protected virtual bool CanDelete(string directoryPath)
        {
            return true;
        }

        private Version GetVersionFromPath(string path)
        {
            var m = _appDirRegex.Match(Path.GetFileName(path));
            return !m.Success ? null : Version.Parse(m.Groups[1].Value);
        }

        public Version GetMaxVersion()
        {
            var versions = GetAllVersionDirectories()
                           .Select(GetVersionFromPath)
                           .Where(v => v != null).ToArray();

            return versions.Any() ? versions.Max() : EmptyVersion;
        }

        private string NewVersionString(Version newVersion)
        {
            return Path.Combine(_myAppVersionPath,
                                _versionDirectoryPrefix + ".v" + newVersion.ToString(3));
        }

        /// <summary>
        /// Returns the hash as a 64-character lowercase hex string, or an empty string if the file
        /// cannot be read.
        /// </summary>
        private string CheckSum(string path)
        {
            try
            {
                using (var sha256 = new SHA256CryptoServiceProvider())
                {
                    using (var fileStream = File.Open(path, FileMode.Open,
                                                      FileAccess.Read))
                    {
                        var bytes = sha256.ComputeHash(fileStream);
                        return string.Concat(bytes.Select(b => b.ToString("x2")));
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error("Error occurred when calculating Checksum for file: {" + path + "}",
                             ex);
                return string.Empty;
            }
        }

        private const string _binPrefix = "bin";
        private readonly string _myAppVersionPath;
        private readonly string _versionDirectoryPrefix;
        private readonly Regex _appDirRegex;
    }
}
