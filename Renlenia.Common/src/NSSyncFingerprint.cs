/*
 * Records which remote file and version a local file came from, together with the local file's UTC
 * write and creation ticks. This data is stored as JSON in an NTFS alternate data stream under the
 * same stream name that NSSyncShortcut uses. Read and Remove locate the stream through a
 * RenleniaPath's absolute path, while WriteToNTFSAds takes a raw absolute path. IsDerivedFile
 * compares a stored record against a path and version.
 */
using System;
using log4net;
using Newtonsoft.Json;
using Renlenia.Common.Utils;
using SyvoNor.Utils;
using Pri.LongPath;

namespace Renlenia.Common
{
    /// <summary>
    /// 指纹文件.用于描述本地文件和AtomSyncFile之间的关系.
    /// 该组数据被存储在文件的NTFS交换数据流中.
    /// 该东西目前虽然叫做NSSyncFingerprint,事实上应该叫做NSSyncLocalFileFingerprint.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class NSSyncFingerprint
    {
        /// <summary>
        /// Private parameterless constructor that deserialization uses to fill the JsonProperty
        /// fields.
        /// </summary>
        [JsonConstructor]
        private NSSyncFingerprint() { }

        public NSSyncFingerprint(RenleniaPath nsPath, long version, FileInfo fileInfo)
        {
            this.sandboxId = nsPath.Sandbox.ID;
            this.renleniaPath = nsPath.ToRenleniaPath();
            this.version = version;
            // Stored as UTC ticks, so comparisons do not shift with the local time zone.
            this.lastWriteTimeUTCTicks = fileInfo.LastWriteTimeUtc.Ticks;
            this.createTimeUTCTicks = fileInfo.CreationTimeUtc.Ticks;
        }

        private static readonly ILog log = LogManager.GetLogger(typeof(NSSyncFingerprint));

        string ToJson()
        {
            return JsonUtils.SerializeObject(this);
        }

        public static NSSyncFingerprint FromJson(string json)
        {
            return JsonUtils.DeserializeObject<NSSyncFingerprint>(json);
        }

        /// <summary>
        /// 从NTFS交换数据流中读出指纹文件.
        /// </summary>
        /// <returns>如果指定路径的文件并不存在返回 null</returns>
        public static NSSyncFingerprint Read(RenleniaPath path)
        {
            // A missing or unreadable stream yields null. Malformed JSON is logged and also yields
            // null.
            var (succ, data) = NTFSUtils.ReadAdsString(path.ToAbsolutePath(), NtfsStreamNames.Shortcut);
            if (!succ)
            {
                return null;
            }
            try
            {
                return FromJson(data);
            }
            catch (Exception e)
            {
                log.Error("Can't read Fingerprint file from "+ data, e);
                return null;
            }
        }

        public bool WriteToNTFSAds(string absPath)
        {
            return NTFSUtils.WriteAdsString(absPath, NtfsStreamNames.Shortcut, ToJson());
        }

        /// <summary>
        /// True only when the sandbox IDs match (magic is not compared), the path strings are
        /// equal, and the recorded version is at least the one asked for. A record at version 5
        /// passes for version 3 and fails for version 6.
        /// </summary>
        public bool IsDerivedFile(RenleniaPath path, long version)
        {
            return this.sandboxId == path.Sandbox.ID
                && path.ToRenleniaPath().Equals(this.renleniaPath)
                && this.version >= version;
        }

        public static void Remove(RenleniaPath path)
        {
            var succ = NTFSUtils.DeleteAds(path.ToAbsolutePath(), NtfsStreamNames.Shortcut);
        }

        /// <summary>
        /// 指纹文件所描述的云端文件的绝对地址
        /// </summary>
        public string RenleniaPath
        {
            get { return renleniaPath; }
        }

        /// <summary>
        /// 指纹文件所描述的云端文件的版本
        /// </summary>
        public long Version
        {
            get { return version; }
        }

        public long SandboxId
        {
            get { return sandboxId; }
        }

        public long LastWriteTimeUTCTicks
        {
            get { return lastWriteTimeUTCTicks; }
        }

        public long CreateTimeUTCTicks
        {
            get { return createTimeUTCTicks; }
        }

        /// <summary>
        /// Only these JsonProperty fields are serialized, because of MemberSerialization.OptIn.
        /// </summary>
        [JsonProperty]
        string renleniaPath;

        [JsonProperty]
        long version;

        [JsonProperty]
        long sandboxId;

        [JsonProperty]
        long lastWriteTimeUTCTicks;

        [JsonProperty]
        long createTimeUTCTicks;
    }
}
