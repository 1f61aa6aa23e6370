using System;
using System.IO;
using System.IO.Compression;
using log4net;
using Mono.Security.Authenticode;
using Directory = Pri.LongPath.Directory;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace SyvoNor.Utils
{
    /// <summary>
    /// File steps of the shell extension's update installer. The copiers return false instead of
    /// throwing, and the installer turns that into its own error.
    /// </summary>
    internal static class SetupHelpers
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SetupHelpers));

        /// <summary>
        /// The update package keeps one folder per platform, named after these values in lower case.
        /// </summary>
        internal enum Platform
        {
            X86,
            X64
        }

        public static Platform GetPlatform()
        {
            return Environment.Is64BitOperatingSystem ? Platform.X64 : Platform.X86;
        }

        public static bool DeleteDirectory(string path)
        {
            try {
                if (Directory.Exists(path)) {
                    Directory.Delete(path, true);
                }
                return true;
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                Logger.Warn($"Unable to delete '{path}'", e);
                return false;
            }
        }

        /// <summary>
        /// The file must carry an Authenticode signature whose hash matches its content and whose
        /// signer chains to a trusted root.
        /// </summary>
        public static bool VerifyFile(string path)
        {
            try {
                var deformatter = new AuthenticodeDeformatter(path);
                // Reason is set on reading: 0 only when the signed hash matches the file.
                // IsTrusted then checks the signer's chain.
                if (deformatter.Reason != 0 || !deformatter.IsTrusted()) {
                    Logger.Warn($"Signature check of '{path}' failed, reason {deformatter.Reason}");
                    return false;
                }
                return true;
            } catch (Exception e) {
                Logger.Warn($"Unable to check the signature of '{path}'", e);
                return false;
            }
        }

        /// <summary>
        /// Unpacks a zip archive read from the stream into targetDir.
        /// </summary>
        public static bool ExtractResource(Stream stream, string targetDir)
        {
            if (stream == null) {
                Logger.Warn("The package carries no manifest.");
                return false;
            }
            try {
                Directory.CreateDirectory(targetDir);
                using (var archive = new ZipArchive(stream, ZipArchiveMode.Read, true)) {
                    archive.ExtractToDirectory(targetDir);
                }
                return true;
            } catch (Exception e) when (e is InvalidDataException || e is IOException || e is UnauthorizedAccessException) {
                Logger.Warn($"Unable to extract the manifest to '{targetDir}'", e);
                return false;
            }
        }

        /// <summary>
        /// Copies a file or a whole directory to dest, overwriting files that are there.
        /// </summary>
        public static bool CopyAppDirectory(string source, string dest)
        {
            try {
                Copy(source, dest);
                return true;
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                Logger.Warn($"Unable to copy '{source}' to '{dest}'", e);
                return false;
            }
        }

        /// <summary>
        /// Moves a file or a directory to dest. A directory whose dest already exists is merged
        /// into it, entry by entry, and then removed.
        /// </summary>
        public static bool MoveEntry(string source, string dest)
        {
            try {
                Move(source, dest);
                return true;
            } catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
                Logger.Warn($"Unable to move '{source}' to '{dest}'", e);
                return false;
            }
        }

        /// <summary>
        /// Puts the package's copy in place of an entry of the Windows folder, which stays where it is.
        /// </summary>
        public static bool ReplaceSystemEntry(string source, string dest)
        {
            return CopyAppDirectory(source, dest);
        }

        private static void Copy(string source, string dest)
        {
            if (File.Exists(source)) {
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                File.Copy(source, dest, true);
                return;
            }
            IOUtils.RecursiveDirectoryCopy(source, dest);
        }

        private static void Move(string source, string dest)
        {
            if (File.Exists(source)) {
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                if (File.Exists(dest)) {
                    File.Delete(dest);
                }
                File.Move(source, dest);
                return;
            }
            if (!Directory.Exists(dest)) {
                if (Directory.Exists(source)) {
                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                }
                Directory.Move(source, dest);
                return;
            }
            foreach (var entry in Directory.GetFileSystemEntries(source, "*")) {
                Move(entry, Path.Combine(dest, Path.GetFileName(entry)));
            }
            Directory.Delete(source, false);
        }
    }
}
