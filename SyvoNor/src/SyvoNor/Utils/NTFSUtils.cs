/*
 * Reads and changes NTFS folder permissions and stores strings or raw bytes in NTFS alternate data
 * streams of a file. GetNTFSAttr snapshots, for one folder, whether SYSTEM or Everyone can read it
 * and whether it is a reparse point, and reuses that snapshot for the same path for three seconds.
 * The ACL helpers either add an inheritable SYSTEM read rule to a tree or flip the current user's
 * Write right between Allow and Deny. Each string stream written by WriteAdsString gets a sibling
 * stream named key + "_len_checksum" holding the data length and CRC32, which ReadAdsString checks
 * on the way back.
 */
using System.Diagnostics;
using System.Linq;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using log4net;
using DirectoryInfo = Pri.LongPath.DirectoryInfo;
using static SyvoNor.Utils.WinAPIUtils;

namespace SyvoNor.Utils {
    public class NTFSUtils {
        /// <summary>
        /// Shared by all static members; debug messages are only built when debug logging is on.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(NTFSUtils));
        private static readonly SecurityIdentifier LocalSystem = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
        private static readonly SecurityIdentifier Everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
        /// <summary>
        /// Single-entry cache shared by all threads; volatile so a new snapshot written by one
        /// caller is seen by the next. Callers copy it to a local before use so the check and the
        /// return see the same object.
        /// </summary>
        private static volatile NTFSAttr _safeFileAttr = null;

        /// <summary>
        /// Returns the cached snapshot when it was built for the same path (ordinal,
        /// case-insensitive) under three seconds ago; otherwise queries the folder and replaces the
        /// cache. The path must not end with a directory separator, because NTFSAttr rejects that.
        /// </summary>
        public static NTFSAttr GetNTFSAttr(string path) {
            NTFSAttr safeFileAttr = _safeFileAttr;
            if (safeFileAttr != null) {
                if (safeFileAttr.IsValid(path)) {
                    return safeFileAttr;
                }
            }
            DirectoryInfo di = new DirectoryInfo(path);
            bool aclAllowSystem = GetCanAclAllowSystem(di);
            bool isReparsePoint = GetIsReparsePoint(di);
            _safeFileAttr = new NTFSAttr(path, aclAllowSystem, isReparsePoint);

            return _safeFileAttr;
        }

        /// <summary>
        /// A missing directory is reported as not a reparse point rather than throwing.
        /// </summary>
        private static bool GetIsReparsePoint(DirectoryInfo directoryInfo) {
            directoryInfo = Preconditions.CheckNotNull(directoryInfo, @"directoryInfo is required.");
            if (!directoryInfo.Exists) {
                if (Logger.IsDebugEnabled) {
                    Logger.DebugFormat("Directory does not exists. Directoy = {0}", directoryInfo);
                }
                return false;
            } else {
                return IsReparsePoint(directoryInfo.Attributes);
            }
        }

        public static bool IsReparsePoint(FileAttributes attributes) {
            return (attributes & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint;
        }

        /// <summary>
        /// Returns true when the folder is missing or not on NTFS, so callers treat those folders
        /// as readable. On NTFS, explicit and inherited rules for SYSTEM or Everyone are scanned in
        /// the order the ACL returns them.
        /// </summary>
        private static bool GetCanAclAllowSystem(DirectoryInfo directoryInfo) {
            directoryInfo = Preconditions.CheckNotNull(directoryInfo, @"directoryInfo is required.");
            if (!directoryInfo.Exists) {
                if (Logger.IsDebugEnabled) {
                    Logger.DebugFormat("Directory does not exists. Directoy = {0}", directoryInfo);
                }
                return true;
            }
            else {
                if (!DirectoryUtils.IsOnNTFSPartition(directoryInfo.FullName, true)) {
                    if (Logger.IsDebugEnabled) {
                        Logger.DebugFormat(@"Directory not on NTFS file system. Directoy = {0}", directoryInfo);
                    }
                    return true;
                }
                bool result = false;
                try {
                    var sysRule = directoryInfo.GetAccessControl(AccessControlSections.Access)
                        .GetAccessRules(true, true, typeof(SecurityIdentifier))
                        .Cast<FileSystemAccessRule>()
                        .Where(rule => rule.IdentityReference == LocalSystem || Everyone == rule.IdentityReference)
                        .ToList();
                    // The first matching rule decides: a Deny rule ends the scan with false, and
                    // an Allow rule holding every Read bit ends it with true. An Allow rule with
                    // only part of Read lets the scan go on; no match leaves false.
                    foreach (FileSystemAccessRule accessRule in sysRule) {
                        if (accessRule.AccessControlType == AccessControlType.Deny)
                            break;
                        if ((accessRule.FileSystemRights & FileSystemRights.Read) == FileSystemRights.Read) {
                            result = true;
                            break;
                        }
                    }
                }
                catch (Exception e) {
                    Logger.Error(@"Unable to check NTFS permission: " + directoryInfo.FullName, e);
                    result = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Makes SYSTEM readable across a whole tree while keeping a single explicit rule at the
        /// top. The steps run in order: drop explicit SYSTEM rules on the root, add one inheritable
        /// Read allow, then drop explicit SYSTEM rules from every subfolder so they rely on the
        /// inherited one. Any exception, including a failed precondition, is logged and returns
        /// false, and steps already applied stay applied.
        /// </summary>
        public static bool TryAddSystemToAclAndResetSubDir(string path) {
            try {
                Preconditions.CheckArgument(!path.EndsWith(Pri.LongPath.Path.DirectorySeparatorChar.ToString()),
                    @"path must not end with a directory separator.");
                DirectoryInfo dx = new DirectoryInfo(path);
                Preconditions.CheckArgument(dx.Exists, @"dest dir must exists.");
                RemoveExplicitSystemRules(dx);

                // Read again after RemoveExplicitSystemRules has saved its change, so the added
                // rule is applied on top of the trimmed ACL.
                DirectorySecurity dsx = dx.GetAccessControl(AccessControlSections.Access);
                FileSystemAccessRule rulex = new FileSystemAccessRule(
                    LocalSystem,
                    FileSystemRights.Read,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    AccessControlType.Allow);
                dsx.AddAccessRule(rulex);
                dx.SetAccessControl(dsx);
                RemoveExplicitSystemRulesFromSubDirs(dx);
                return true;
            }
            catch (Exception e) {
                Logger.Warn(@"加入NT AUTHORITY\SYSTEM 权限失败 " + path, e);
                return false;
            }
        }

        /// <summary>
        /// 设置文件夹只读
        /// </summary>
        /// <param name="path"></param>
        /// <param name="toReadonly"></param>
        public static void SetFolderAcl(string path, bool toReadonly) {
            var dx = new DirectoryInfo(path);
            if (!dx.Exists) {
                throw new DirectoryNotFoundException(@"Directory does not exists: " + path);
            }
            var dsx = dx.GetAccessControl();
            var currentUserSid = WindowsIdentity.GetCurrent().User;
            var rules = dsx.GetAccessRules(true, true, typeof(SecurityIdentifier));
            FileSystemAccessRule ourRule = null;
            // Only the first rule for the current user that holds every Write bit is considered.
            // It is kept only when its type is the opposite of the requested state; if it already
            // matches, nothing changes.
            foreach (FileSystemAccessRule rule in rules) {
                if (rule.IdentityReference != currentUserSid) {
                    continue;
                }
                if ((rule.FileSystemRights & FileSystemRights.Write) != FileSystemRights.Write) {
                    continue;
                }
                if (
                    (
                        rule.AccessControlType == AccessControlType.Deny &&
                        !toReadonly
                    ) || (
                        rule.AccessControlType == AccessControlType.Allow &&
                        toReadonly
                    )
                ) {
                    ourRule = rule;
                }
                break;
            }
            // No Write rule for the user, or one already in the wanted state, means no change is
            // saved.
            if (ourRule == null)
                return;
            var accessControlType = toReadonly ? AccessControlType.Deny : AccessControlType.Allow;
            // An inherited rule cannot be removed here, so an explicit Write rule of the wanted
            // type is added; in canonical order explicit entries come before inherited ones.
            if (ourRule.IsInherited) {
                FileSystemAccessRule newRule = new FileSystemAccessRule(
                    currentUserSid,
                    FileSystemRights.Write,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    accessControlType);
                dsx.AddAccessRule(newRule);
            }
            else {
                // An explicit rule is removed and split: its non-Write rights are re-added with
                // the old type and inheritance, and Write gets a new inheritable rule of the
                // wanted type.
                var removed = dsx.RemoveAccessRule(ourRule);
                // Write is taken out of the old rights, and the other rights stay under the old
                // type. For example, Allow of Modify becomes Allow of ReadAndExecute plus Delete,
                // and Deny of Write, when locking.
                var rights = ourRule.FileSystemRights & (~FileSystemRights.Write);
                // A rule that held only Write leaves zero rights, and a rule with zero rights is
                // not re-added.
                if (rights != 0) {
                    dsx.AddAccessRule(new FileSystemAccessRule(currentUserSid, rights, ourRule.InheritanceFlags,
                        ourRule.PropagationFlags, ourRule.AccessControlType));
                }
                FileSystemAccessRule newRule = new FileSystemAccessRule(
                    currentUserSid,
                    FileSystemRights.Write,
                    InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None,
                    accessControlType);
                dsx.AddAccessRule(newRule);
            }
            // Nothing is written to disk until this call, so a failure before it leaves the folder
            // as it was.
            dx.SetAccessControl(dsx);
        }

        /// <summary>
        /// Only explicit rules are fetched (includeInherited is false), so inherited SYSTEM rules
        /// survive. The loop removes from the security object, not from the fetched list, and the
        /// result is saved at the end.
        /// </summary>
        private static void RemoveExplicitSystemRules(DirectoryInfo dx) {
            var dsx = dx.GetAccessControl(AccessControlSections.Access);
            var sysRule = dsx.GetAccessRules(true, false, typeof(SecurityIdentifier))
                .Cast<FileSystemAccessRule>().Where(rule => rule.IdentityReference == LocalSystem);
            foreach (FileSystemAccessRule sxRule in sysRule) {
                var removed = dsx.RemoveAccessRule(sxRule);
            }
            dx.SetAccessControl(dsx);
        }

        //递归 删除NT AUTHORITY\SYSTEM 权限, 跳过 reparse point
        //https://docs.microsoft.com/zh-cn/windows/desktop/FileIO/reparse-points
        private static void RemoveExplicitSystemRulesFromSubDirs(DirectoryInfo dx) {
            // Subfolders that are reparse points are skipped along with everything under them, so
            // the walk stays inside the physical tree and cannot loop through a junction.
            foreach (DirectoryInfo sub in dx.GetDirectories()) {
                if (!IsReparsePoint(sub.Attributes)) {
                    RemoveExplicitSystemRules(sub);
                    RemoveExplicitSystemRulesFromSubDirs(sub);
                }
            }
        }

        /// <summary>
        /// GetFileAttributes returns -1 when the stream cannot be found or reached, so only that
        /// value means false.
        /// </summary>
        public static bool IsAdsStreamExists(string absPath, string streamName) {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(absPath), "absPath required.");
            Preconditions.CheckArgument(!string.IsNullOrEmpty(streamName), "streamName required.");
            return !(WinAPIUtils.GetFileAttributes(GetFullStreamPath(absPath, streamName)) == -1);
        }

        /// <summary>
        /// The stream name must begin with ':' so that appending it to the file path forms the
        /// "file:stream" syntax. Example: absPath "C:\d\a.txt" and ":meta" give the prefix followed
        /// by "C:\d\a.txt:meta".
        /// </summary>
        private static string GetFullStreamPath(string absPath, string streamName) {
            Preconditions.CheckArgument(streamName.StartsWith(@":"), @"stream name must start with :");
            return UTF8_PREFIX + absPath + streamName;
        }

        /// <summary>
        /// Names the sibling stream holding length and CRC; ":meta" becomes ":meta_len_checksum".
        /// </summary>
        private static string GetFullStreamPathCrc(string streamName) {
            return streamName + @"_len_checksum";
        }

        /// <summary>
        /// Returns (false, null) when the stream cannot be opened, decodes to an empty string or
        /// anything throws. Otherwise the whole stream is decoded as UTF-8, and isVerified tells
        /// whether it matches its checksum stream, or is true when there is no checksum stream.
        /// </summary>
        public static (bool isVerified, string data) ReadAdsString(string absPath, string streamName) {
            try {
                using (var handle = CreateFile(GetFullStreamPath(absPath, streamName), FileAccess.Read,
                    FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero)) {
                    if (handle.IsInvalid) {
                        if (Logger.IsDebugEnabled) {
                            Logger.Debug(string.Format("Unable to open ads stream: abs={0}, streamName={1}, lastWin32Err={2}", absPath, streamName, Marshal.GetLastWin32Error()));
                        }
                        return (false, null);
                    }
                    using (var fs = new FileStream(handle, FileAccess.Read)) {
                        var rawData = new byte[fs.Length];
                        fs.Read(rawData, 0, rawData.Length);
                        // The checksum is computed over the raw bytes before decoding, matching
                        // what WriteAdsString recorded.
                        bool isVerified = IsAdsStreamDataValid(absPath, GetFullStreamPathCrc(streamName), rawData);

                        string str = StringUtils.UTF8BytesToString(rawData);
                        return string.IsNullOrEmpty(str) ? (false, null) : (isVerified, str);
                    }
                }
            }
            catch (Exception e) {
                Logger.Error("Unable to get ads string data", e);
                return (false, null);
            }
        }

        /// <summary>
        /// Expects the checksum stream to hold 4 bytes of Int32 length then 4 bytes of UInt32
        /// CRC32, both in BitConverter byte order. Example: 5 data bytes pass only if the first
        /// Int32 is 5 and the next UInt32 equals Crc32.Compute of those bytes. A checksum stream
        /// shorter than 8 bytes makes BitConverter throw, which is caught and returns false.
        /// </summary>
        private static bool IsAdsStreamDataValid(string absPath, string streamName, byte[] bytes) {
            try {
                string file = GetFullStreamPath(absPath, streamName);
                if (WinAPIUtils.GetFileAttributes(file) == -1) {
                    //因为AdsStreamDataValid是用来验证之前存储的Ads Stream 避免 Ads Stream的一致性问题的，所以如果验证的文件不存在的话，则认为不需要进行一致性验证
                    return true;
                }
                using (var handle = CreateFile(file, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero)) {
                    if (handle.IsInvalid) {
                        if (Logger.IsDebugEnabled) {
                            Logger.Debug(
                                $"Unable to open ads stream: abs={absPath}, streamName={streamName}, lastWin32Err={Marshal.GetLastWin32Error()}");
                        }
                        return false;
                    }
                    using (var fs = new FileStream(handle, FileAccess.Read)) {
                        var rawData = new byte[fs.Length];
                        int bytesRead = fs.Read(rawData, 0, rawData.Length);
                        return bytes.Length == BitConverter.ToInt32(rawData, 0) &&
                               Crc32.Compute(bytes) == BitConverter.ToUInt32(rawData, 4);
                    }
                }
            }
            catch (Exception e) {
                Logger.Warn(@"Unable to verify ads stream data.", e);
                return false;
            }
        }

        /// <summary>
        /// Writes the checksum stream first and the data stream second; if the checksum write
        /// fails, the data is not written. Both use FileMode.Create, so earlier contents are
        /// replaced. The size limit counts UTF-16 characters, not bytes, and an empty value writes
        /// nothing and returns false.
        /// </summary>
        public static bool WriteAdsString(string absPath, string key, string value) {
            Preconditions.CheckArgument(1048576 > value.Length, @"Data too big"); // 1mb
            if (string.IsNullOrEmpty(value)) return false;
            byte[] data = StringUtils.StringToUTF8Bytes(value);
            if (!WriteAdsStreamDataValid(absPath, GetFullStreamPathCrc(key), data))
                return false;
            using (var handle = CreateFile(GetFullStreamPath(absPath, key), FileAccess.Write,
                FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Create, FileAttributes.Normal, IntPtr.Zero)) {
                if (handle.IsInvalid) {
                    if (Logger.IsDebugEnabled) {
                        Logger.Debug(string.Format("Unable to open ads stream: abs={0}, streamName={1}, lastWin32Err={2}", absPath, key, Marshal.GetLastWin32Error()));
                    }
                    return false;
                }
                using (var fs = new FileStream(handle, FileAccess.Write)) {
                    fs.Write(data, 0, data.Length);
                    return true;
                }
            }
        }

        /// <summary>
        /// Writes exactly 8 bytes: the byte length of the data, then its CRC32, in the layout
        /// IsAdsStreamDataValid reads back.
        /// </summary>
        private static bool WriteAdsStreamDataValid(string absPath, string key, byte[] bytes) {
            bytes = Preconditions.CheckNotNull(bytes, @"bytes required.");
            using (var handle = CreateFile(GetFullStreamPath(absPath, key), FileAccess.Write,
                FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Create, FileAttributes.Normal, IntPtr.Zero)) {
                if (handle.IsInvalid) {
                    if (Logger.IsDebugEnabled) {
                        Logger.Debug(string.Format("Unable to open ads stream: abs={0}, streamName={1}, lastWin32Err={2}", absPath, key, Marshal.GetLastWin32Error()));
                    }
                    return false;
                }
                using (var fs = new FileStream(handle, FileAccess.Write)) {
                    byte[] lenInfo = BitConverter.GetBytes(bytes.Length);
                    fs.Write(lenInfo, 0, lenInfo.Length);
                    byte[] crcInfo = BitConverter.GetBytes(Crc32.Compute(bytes));
                    fs.Write(crcInfo, 0, crcInfo.Length);
                    return true;
                }
            }
        }

        /// <summary>
        /// The caller owns the returned FileStream and must dispose it, which also closes the
        /// handle. On failure null is returned, and the handle is closed if an exception was thrown
        /// after it opened.
        /// </summary>
        public static FileStream ReadAdsStream(string absPath, string key) {
            SafeFileHandle handle = null;
            try {
                handle = CreateFile(GetFullStreamPath(absPath, key), FileAccess.Read,
                    FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Open, FileAttributes.Normal, IntPtr.Zero);
                if (handle.IsInvalid) {
                    if (Logger.IsDebugEnabled) {
                        Logger.Debug(string.Format("Unable to open ads stream: abs={0}, streamName={1}, lastWin32Err={2}", absPath, key, Marshal.GetLastWin32Error()));
                    }
                    return null;
                }
                return new FileStream(handle, FileAccess.Read);
            }
            catch (Exception e) {
                handle?.Close();
                Logger.Error("Unable to get ads string data: " + absPath, e);
                return null;
            }
        }

        /// <summary>
        /// Copies the source stream from its current position in 4096-byte blocks until Read
        /// returns 0; no checksum stream is written, and the source stream is left open. Exceptions
        /// from the copy are not caught here.
        /// </summary>
        public static bool WriteAdsStream(string absPath, string key, System.IO.Stream stream) {
            using (var handle = CreateFile(GetFullStreamPath(absPath, key), FileAccess.Write,
                FileShare.ReadWrite | FileShare.Delete, IntPtr.Zero, FileMode.Create, FileAttributes.Normal, IntPtr.Zero)) {
                if (handle.IsInvalid) {
                    if (Logger.IsDebugEnabled) {
                        Logger.Debug(string.Format("Unable to open ads stream: abs={0}, streamName={1}, lastWin32Err={2}", absPath, key, Marshal.GetLastWin32Error()));
                    }
                    return false;
                }
                using (var fs = new FileStream(handle, FileAccess.Write)) {
                    byte[] buffer = new byte[4096];
                    int len;

                    while ((len = stream.Read(buffer, 0, buffer.Length)) > 0) {
                        fs.Write(buffer, 0, len);
                    }

                    return true;
                }
            }
        }

        /// <summary>
        /// The checksum stream of the key is deleted as well, but only the data stream's result is
        /// returned.
        /// </summary>
        public static bool DeleteAds(string absPath, string key) {
            var deleted1 = DeleteFile(GetFullStreamPath(absPath, key));
            var deleted2 = DeleteFile(GetFullStreamPath(absPath, GetFullStreamPathCrc(key)));
            return deleted1;
            // 不关心CRC的删除是否成功，此处直接忽略
        }

        /// <summary>
        /// Immutable snapshot of one folder's permission and reparse-point state, taken when it is
        /// built and stamped with its creation time.
        /// </summary>
        public class NTFSAttr {
            private readonly string _path;
            private readonly bool _isAclAllowSystem;
            private readonly bool _isNTFSLink;
            private readonly long _created;

            public NTFSAttr(string path, bool isAclAllowSystem, bool isNTFSLink) {
                Preconditions.CheckArgument(!path.EndsWith(Pri.LongPath.Path.DirectorySeparatorChar.ToString()));
                this._path = path;
                this._isAclAllowSystem = isAclAllowSystem;
                this._isNTFSLink = isNTFSLink;
                _created = BasicUtils.GetNowTicks();
            }

            /// <summary>
            /// Three seconds in ticks; a snapshot this old or older is treated as stale.
            /// </summary>
            private static readonly long TIMEOUT = TimeSpan.FromSeconds(3).Ticks;

            /// <summary>
            /// Example: a snapshot built at tick T is usable for the same path up to T + TIMEOUT -
            /// 1. Paths compare ordinally ignoring case, so "C:\Data" matches "c:\data", and both
            /// sides must lack a trailing separator.
            /// </summary>
            public bool IsValid(string testPath) {
                Preconditions.CheckArgument(!testPath.EndsWith(Pri.LongPath.Path.DirectorySeparatorChar.ToString(),
                    StringComparison.Ordinal));
                if (BasicUtils.GetNowTicks() - _created >= TIMEOUT)
                    return false;
                return _path.Equals(testPath, StringComparison.OrdinalIgnoreCase);
            }

            public bool IsAclAllowSystem {
                get { return _isAclAllowSystem; }
            }

            public bool IsReparsePoint {
                get { return _isNTFSLink; }
            }
        }
    }
}
