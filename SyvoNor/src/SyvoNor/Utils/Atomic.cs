/*
 * Reads and writes files under a per-instance lock. Writes go to a .tmp file first, and that file
 * is swapped onto the target only after its stream is fully written and closed; the old contents
 * can optionally be kept as a .bak copy. Read falls back to that .bak copy when reading the main
 * file throws.
 */
using Pri.LongPath;
using System;
using System.IO;
using File = Pri.LongPath.File;

namespace SyvoNor.Utils
{
    public class Atomic
    {
        readonly object syncRoot = new object();
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(Atomic));
        static string GetBackupPath(string path)
        {
            return path + ".bak";
        }

        /// <summary>
        /// FileMode.OpenOrCreate means a missing file is created empty, so the action gets an empty
        /// stream instead of an exception. FileShare.ReadWrite lets other handles stay open on the
        /// file.
        /// </summary>
        void SafeRead(string path, Action<Stream> action)
        {
            using (var stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite, 65536, FileOptions.SequentialScan))
                action.Invoke(stream);
        }

        public void Read(string path, Action<Stream> action)
        {
            lock (syncRoot)
            {
                try
                {
                    SafeRead(path, action);
                }
                catch (Exception ex)
                {
                    // If there is no backup, the error is only logged and the action never runs.
                    // If reading the backup also throws, that exception propagates to the caller.
                    var backup = GetBackupPath(path);
                    if (File.Exists(backup))
                    {
                        log.Error("Failed to read file:" + path + ", using backup!", ex);
                        SafeRead(backup, action);
                    }
                    else
                    {
                        log.Error("Failed to read file:" + path + ", cannot using backup!", ex);
                    }
                }
            }
        }

        public void Write(string path, Action<Stream> action, bool isBackup = true)
        {
            lock (syncRoot)
            {
                var tmp = path + ".tmp";
                // If the action throws, the exception leaves this method, the .tmp file stays on
                // disk and the target is not touched.
                using (var stream = new FileStream(tmp, FileMode.Create, FileAccess.Write, FileShare.None, 65536, FileOptions.SequentialScan))
                    action.Invoke(stream);
                if (File.Exists(path))
                {
                    // With isBackup set, the previous contents end up at path.bak, which Read uses
                    // as its fallback. Passing null replaces the file without keeping a backup.
                    File.Replace(tmp, path, isBackup ? GetBackupPath(path) : null, ignoreMetadataErrors: true);
                }
                else
                {
                    File.Move(tmp, path);
                }
            }
        }
    }
}
