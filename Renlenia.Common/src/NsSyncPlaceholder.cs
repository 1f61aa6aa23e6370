/*
 * Marks a zero-length local file as standing in for a remote file. The file's Placeholder
 * alternate data stream holds, as JSON, the downstream command bean (with the recorded size) and
 * the sandbox identifier. Write serializes into that stream and then stamps the file's last-write
 * time from the bean, while Read and ToCommand reverse the process, ToCommand only for the same
 * sandbox. IsPlaceholder requires both zero length and the stream. The thumbnail helpers work on a
 * separate Thumbnail stream of the same file.
 */
using System;
using System.IO;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Renlenia.Common.Commands;
using Renlenia.Common.Utils;
using SyvoNor.Utils;
using Pri.LongPath;
using static Renlenia.Common.Commands.DownstreamObjectCommand;
using File = Pri.LongPath.File;
using FileInfo = Pri.LongPath.FileInfo;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common
{
    [JsonObject(MemberSerialization.OptIn)]
    public class NsSyncPlaceholder
    {
        [JsonConstructor]
        private NsSyncPlaceholder()
        {
        }

        /// <summary>
        /// Unlike the NSSyncShortcut constructor, this one performs no deleted or object-type
        /// checks.
        /// </summary>
        public NsSyncPlaceholder(DownstreamObjectCommand cmd)
        {
            CmdBean    = cmd.ToBean();
            SandboxId = cmd.RenleniaPath.Sandbox.Identifier;
        }

        #region Placeholder json property

        [JsonProperty("cmdBean")]
        public EntityBean CmdBean;

        private static readonly ILog Log = LogManager.GetLogger(typeof(NsSyncPlaceholder));

        [JsonProperty("sandboxId")]
        public SandboxIdentifier SandboxId { get; set; }

        #endregion Placeholder json property

        /// <summary>
        /// Taken from the command bean rather than from disk, where a placeholder's length is zero.
        /// </summary>
        public long OriginalFileSize
        {
            get { return CmdBean.size; }
        }

        string ToJson()
        {
            return JsonUtils.SerializeObject(this);
        }

        public static NsSyncPlaceholder FromJson(string json)
        {
            return JsonUtils.DeserializeObject<NsSyncPlaceholder>(json);
        }

        public DownstreamObjectCommand ToCommand(NSSandbox sandbox)
        {
            Preconditions.CheckArgument(sandbox.Identifier.Equals(SandboxId),
                "Try to restore a NSSyncPlaceholder to command" +
                "while given sandbox is different to the one placeholder recorded.");

            return new DownstreamObjectCommand(sandbox, CmdBean);
        }

        /// <summary>判定指定的绝对路径是否是一个占位符文件</summary>
        /// <remarks>
        ///     当文件大小为0且包含占位符的 Ads 流时判定是占位符文件
        /// </remarks>
        public static bool IsPlaceholder(string absPath)
        {
            if (string.IsNullOrEmpty(absPath)) return false;

            long fileSize;

            // Paths longer than 256 characters go through the Pri.LongPath FileInfo, and shorter
            // ones through System.IO.FileInfo. In both cases a missing file gives false.
            if (absPath.Length > 256)
            {
                var fi = new FileInfo(absPath);
                if (fi.Exists)
                    fileSize = fi.Length;
                else
                    return false;
            }
            else
            {
                var fi = new System.IO.FileInfo(absPath);
                if (fi.Exists)
                    fileSize = fi.Length;
                else
                    return false;
            }

            // A non-empty file that still carries the stream is not treated as a placeholder.
            return fileSize == 0 && NTFSUtils.IsAdsStreamExists(absPath, NtfsStreamNames.Placeholder);
        }

        /// <summary>
        /// Unlike NSSyncShortcut.Read, an unreadable or missing stream throws
        /// PlaceholderDataCorruptedException instead of returning null. An empty path returns null,
        /// and FromJson is not wrapped in a catch here.
        /// </summary>
        public static NsSyncPlaceholder Read(string absPath)
        {
            if (string.IsNullOrEmpty(absPath)) return null;
            var (succ, data) = NTFSUtils.ReadAdsString(absPath, NtfsStreamNames.Placeholder);
            if (succ)
            {
                return FromJson(data);
            }
            else
            {
                throw new PlaceholderDataCorruptedException();
            }
        }

        /// <summary>
        /// True whenever the stream can be read, whatever its content or the file's size.
        /// </summary>
        public static bool IsAdsValid(string absPath)
        {
            if (string.IsNullOrEmpty(absPath)) return false;
            var (succ, _) = NTFSUtils.ReadAdsString(absPath, NtfsStreamNames.Placeholder);
            return succ;
        }

        /// <summary>
        /// Does nothing when the bean has no extended attributes or the modified time is zero or
        /// negative. Otherwise it converts Unix epoch seconds to local time. A failure is only
        /// logged, so Write still reports success.
        /// </summary>
        void SetPlaceholderFileLastModifiedTime(string absPath)
        {
            var exAttr = CmdBean.exAttr;
            if (exAttr == null)
                return;
            if (exAttr.ModifiedTimeInSeconds <= 0)
                return;

            try {
                File.SetLastWriteTime(absPath, DateTimeUtils.UnixEpochSecondsToLocalTime(exAttr.ModifiedTimeInSeconds));
            } catch (Exception e) {
                Log.Info("Fail to set the last write time of " + absPath, e);
            }
        }

        /// <summary>将占位符信息写入一个 Ads 流</summary>
        /// <param name="absPath">待操作的文件的绝对路径</param>
        /// <returns>写入成功与否</returns>
        /// <exception cref="FileNotFoundException">待操作的文件不存在</exception>
        public bool Write(string absPath)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(absPath), "!String.IsNullOrEmpty(absPath) does not hold");
            Preconditions.CheckArgument(Path.IsPathRooted(absPath), absPath + " is not an absolute path.");

            // Empty JSON counts as failure without writing. The last-write time is applied only
            // after the stream write succeeds.
            string json = ToJson();
            bool succ = (!string.IsNullOrEmpty(json))
                        && NTFSUtils.WriteAdsString(absPath, NtfsStreamNames.Placeholder, json);
            if (succ)
            {
                SetPlaceholderFileLastModifiedTime(absPath);
            }
            return succ;
        }

        /// <summary>将占位符信息写入一个 Ads 流</summary>
        /// <param name="absPath">待操作的文件的绝对路径</param>
        /// <param name="cmd">目标下行命令</param>
        /// <returns>写入成功与否</returns>
        /// <exception cref="FileNotFoundException">待操作的文件不存在</exception>
        public static bool Write(string absPath, DownstreamObjectCommand cmd)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(absPath), "!String.IsNullOrEmpty(absPath) does not hold");
            Preconditions.CheckArgument(Path.IsPathRooted(absPath), absPath + " is not an absolute path.");

            // Builds the placeholder from the command and delegates to the instance Write.
            return new NsSyncPlaceholder(cmd).Write(absPath);
        }

        /// <summary>
        ///     读取指定文件路径的Ads缩略图数据流
        /// </summary>
        public static FileStream ReadAdsThumbnailStream(string absPath)
        {
            return NTFSUtils.ReadAdsStream(absPath, NtfsStreamNames.Thumbnail);
        }

        /// <summary>
        ///     向指定路径的文件中写入Ads缩略图数据
        /// </summary>
        public static bool WriteThumbnailAdsStream(string absPath, Stream tblStream)
        {
            return NTFSUtils.WriteAdsStream(absPath, NtfsStreamNames.Thumbnail, tblStream);
        }

        /// <summary>
        ///     判断一个文件是否含有Ads缩略图
        /// </summary>
        public static bool HasThumbnailAdsStream(string absPath)
        {
            // A null stream means there is no thumbnail. The using block accepts null and disposes
            // any stream it opened.
            using (var stream = NTFSUtils.ReadAdsStream(absPath, NtfsStreamNames.Thumbnail))
            {
                return stream != null;
            }
        }

        /// <summary>
        ///     移除一个占位符文件中占位符的相关数据;
        ///     简单地移除占位符的Ads数据，不会将本地文件大小置为0
        /// </summary>
        /// <returns>如果不存在或者移除成功返回真</returns>
        public static bool DeletePlaceholderAds(string absPath)
        {
            // Because the file keeps its size, a zero-length file treated this way stops
            // satisfying IsPlaceholder.
            return NTFSUtils.DeleteAds(absPath, NtfsStreamNames.Placeholder);
        }
    }

    /// <summary>
    /// Thrown by Read when the placeholder stream cannot be read.
    /// </summary>
    public class PlaceholderDataCorruptedException : Exception
    {
        public PlaceholderDataCorruptedException() : base($"Failed to read placeholder from the file.")
        {

        }
    }
}
