using System;
using System.IO;

namespace SyvoNor.Utils
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// The program's folder under the user's application data folder.
        /// </summary>
        public static readonly string RENLENIA_APP_DATA_DIR =
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Renlenia");
        public static readonly string RENLENIA_DB_FILE = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "renlenia.db");
        public static readonly string RENLENIA_EVENT_DB_FILE = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "event.db");
        public static readonly string RENLENIA_BACKUP_DB_DIR = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "backup");
        public static readonly string PATH_RDIFF_SIG_DIR = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "sig");
        public static readonly string PATH_MAIL_ITEMS_DIR = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "mailitems");
        /// <summary>
        /// Icons the client leaves for the Explorer extension: the sync folder root's icon and the
        /// overlay icons.
        /// </summary>
        public static readonly string PATH_ICONS_DIR = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "icons");
        public static readonly string OVERLAY_ICON_FODLER = System.IO.Path.Combine(PATH_ICONS_DIR, "overlay");
        /// <summary>
        /// Templates of the Explorer extension's "New" menu.
        /// </summary>
        public static readonly string SHELL_NEW_DIR = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "shellnew");
        public static readonly string PATH_APP_TEMP = System.IO.Path.Combine(RENLENIA_APP_DATA_DIR, "temp");

        /// <summary>
        /// Creates the folder that will hold the file, and removes a file already at that path.
        /// </summary>
        public static void PrepareEnvironmentForCreatingFile(string filePath)
        {
            var dir = System.IO.Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(dir) && !Pri.LongPath.Directory.Exists(dir))
            {
                Pri.LongPath.Directory.CreateDirectory(dir);
            }
            if (Pri.LongPath.File.Exists(filePath))
            {
                Pri.LongPath.File.Delete(filePath);
            }
        }

        /// <summary>
        /// A new file name in the application's temp folder, which is created if needed; throws
        /// SpaceNotEnoughException when its drive has less than fileSize bytes free.
        /// </summary>
        public static string GetNewTempFileName(long fileSize)
        {
            Pri.LongPath.Directory.CreateDirectory(PATH_APP_TEMP);
            var path = System.IO.Path.Combine(PATH_APP_TEMP, Guid.NewGuid().ToString("N") + ".tmp");
            var root = System.IO.Path.GetPathRoot(PATH_APP_TEMP);
            if (fileSize > 0 && !string.IsNullOrEmpty(root) && new DriveInfo(root).AvailableFreeSpace < fileSize)
            {
                throw new SpaceNotEnoughException(path, fileSize);
            }
            return path;
        }

        /// <summary>
        /// path itself when nothing is there yet, else the first free of "path (2)", "path (3)"...
        /// </summary>
        public static string GetUniqueNewFolderPath(string path)
        {
            var candidate = path;
            for (var i = 2; Exists(candidate); i++)
            {
                candidate = path + " (" + i + ")";
            }
            return candidate;
        }

        /// <summary>
        /// Like GetUniqueNewFolderPath, with the counter before the extension: "name (2).ext".
        /// </summary>
        public static string GetUniqueNewFilePath(string path)
        {
            var dir = System.IO.Path.GetDirectoryName(path) ?? string.Empty;
            var name = System.IO.Path.GetFileNameWithoutExtension(path);
            var ext = System.IO.Path.GetExtension(path);
            var candidate = path;
            for (var i = 2; Exists(candidate); i++)
            {
                candidate = System.IO.Path.Combine(dir, name + " (" + i + ")" + ext);
            }
            return candidate;
        }

        private static bool Exists(string path)
        {
            return Pri.LongPath.File.Exists(path) || Pri.LongPath.Directory.Exists(path);
        }

        /// <summary>
        /// True when descendant lies under ancestor (ignoring case); the same path counts only when
        /// includeSelf is set.
        /// </summary>
        public static bool IsDescendant(string ancestor, string descendant, bool includeSelf)
        {
            var sep = System.IO.Path.DirectorySeparatorChar;
            var a = ancestor.TrimEnd(sep);
            var d = descendant.TrimEnd(sep);
            if (a.Equals(d, StringComparison.OrdinalIgnoreCase))
            {
                return includeSelf;
            }
            return d.Length > a.Length
                   && d.StartsWith(a, StringComparison.OrdinalIgnoreCase)
                   && (d[a.Length] == sep || a.Length == 0);
        }

        /// <summary>
        /// A normalized path is not empty, holds no empty, "." or ".." segment between separators,
        /// and ends with a separator only when it is the root itself.
        /// </summary>
        public static bool IsNormalized(string path, char separator)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }
            if (path.Length > 1 && path[path.Length - 1] == separator)
            {
                return false;
            }
            var parts = path.Split(separator);
            for (var i = 1; i < parts.Length; i++)
            {
                if (parts[i].Length == 0 || parts[i] == "." || parts[i] == "..")
                {
                    return path.Length == 1 && parts.Length == 2;
                }
            }
            return parts[0] != "." && parts[0] != "..";
        }

        /// <summary>
        /// Whether the volume that holds path is formatted NTFS. When the volume cannot be read
        /// (no root, drive not ready, access denied), defaultValue is returned.
        /// </summary>
        public static bool IsOnNTFSPartition(this string path, bool defaultValue)
        {
            try
            {
                var root = Path.GetPathRoot(path);
                if (string.IsNullOrEmpty(root))
                {
                    return defaultValue;
                }
                var drive = new DriveInfo(root);
                if (!drive.IsReady)
                {
                    return defaultValue;
                }
                return string.Equals(drive.DriveFormat, "NTFS", StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}
