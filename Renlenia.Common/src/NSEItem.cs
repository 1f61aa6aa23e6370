/*
 * Metadata kept alongside entries. ExAttribute carries an entry's original size and base64 SHA-256
 * hash and its modification time in epoch seconds. It also has a virus flag that is read from JSON
 * but never written. FileFingerprint snapshots a local file's creation and last-write times in UTC
 * ticks together with its length, and while doing so it resets out-of-range timestamps on the file
 * itself.
 */
using System;
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common
{
    public class NSEItemConstants
    {
        public const string NS_EXTENSION_DATA_FORMAT = "NSEXT";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ExAttribute
    {
        /// <summary>
        /// Exclusive upper bound on mtimeInSeconds, checked in the public constructor.
        /// </summary>
        private const long MAX_EPOCH_SECONDS = 20000000000L;

        [JsonProperty]
        private long origSize;

        [JsonProperty]
        private string origHash;

        [JsonProperty("mtime")]
        private long mtimeInSeconds;

        [JsonProperty]
        private bool infectedByVirus;

        /// <summary>
        /// Json.NET builds instances through this constructor and then sets the fields directly, so
        /// the mtime range checks apply only to objects made in code.
        /// </summary>
        [JsonConstructor]
        ExAttribute()
        {
        }

        /// <summary>
        /// Size 0 and a null hash leave IsOrigObjectSet false.
        /// </summary>
        public ExAttribute(long mtime)
            : this(0, null, mtime)
        {
        }

        /// <summary>
        /// Rejects negative times and times at or past MAX_EPOCH_SECONDS: 0 passes, while -1 and
        /// MAX_EPOCH_SECONDS itself fail.
        /// </summary>
        public ExAttribute(long origSize, string origSHA256HashBase64, long mtimeInSeconds)
        {
            Preconditions.CheckArgument(0 <= mtimeInSeconds);
            Preconditions.CheckArgument(mtimeInSeconds < MAX_EPOCH_SECONDS
                                      , string.Format("{0} seems invalid!", mtimeInSeconds));
            this.origSize    = origSize;
            this.origHash    = origSHA256HashBase64;
            this.mtimeInSeconds     = mtimeInSeconds;
        }

        public long OrigSize
        {
            get
            {
                return origSize;
            }
        }

        public string OrigSHA256HashBase64
        {
            get
            {
                return origHash;
            }
        }

        public long ModifiedTimeInSeconds
        {
            get
            {
                return mtimeInSeconds;
            }
        }

        /// <summary>
        /// Needs both a hash and a positive size; a hash with size 0 still counts as unset.
        /// </summary>
        public bool IsOrigObjectSet
        {
            get
            {
                return origHash != null && origSize > 0;
            }
        }

        public bool InfectedByVirus
        {
            get
            {
                return infectedByVirus;
            }
        }

        /// <summary>
        /// Json.NET calls ShouldSerialize plus the member name before writing, so infectedByVirus
        /// is never emitted but is still read on deserialization.
        /// </summary>
        public bool ShouldSerializeinfectedByVirus()
        {
            return false;
        }

        public override string ToString()
        {
            return string.Format("size: {0}, hash: {1}, mtime: {2}, infected: {3}",
                                 new object[]{OrigSize, origHash, mtimeInSeconds, this.InfectedByVirus});
        }
    }

    public class FileFingerprint
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(FileFingerprint));

        private readonly long lastWriteTimeUtcTicks;

        /// <summary>
        /// The FileInfo constructor treats timestamps at or after this instant as out of range.
        /// </summary>
        private static readonly System.DateTime UnbelievableTime = new System.DateTime(2063, 10, 11, 11, 33, 20, System.DateTimeKind.Utc);

        private readonly long createTimeUtcTicks;

        private readonly long size;

        public FileFingerprint(string path) : this(new Pri.LongPath.FileInfo(path))
        {
        }

        public FileFingerprint(long createTimeUTCTicks, long lastWriteTimeUTCTicks, long size)
        {
            this.createTimeUtcTicks = createTimeUTCTicks;
            this.lastWriteTimeUtcTicks = lastWriteTimeUTCTicks;
            this.size = size;
        }

        /// <summary>
        /// Any ArgumentOutOfRangeException in the block, including the two thrown for bad times,
        /// resets both the file's on-disk times and the recorded ticks to one current UTC instant,
        /// even if only one time was out of range. Size is read afterwards, outside the handler.
        /// </summary>
        public FileFingerprint(Pri.LongPath.FileInfo info)
        {
            try
            {
                if (info.LastWriteTimeUtc >= UnbelievableTime)
                {
                    throw new System.ArgumentOutOfRangeException("file modification time is unbelievable");
                }
                if (info.CreationTimeUtc >= UnbelievableTime)
                {
                    throw new System.ArgumentOutOfRangeException("file create time is unbelievable");
                }
                this.lastWriteTimeUtcTicks = info.LastWriteTimeUtc.Ticks;
                this.createTimeUtcTicks = info.CreationTimeUtc.Ticks;
            }
            catch (System.ArgumentOutOfRangeException e)
            {
                Log.Info("set file's modify/create time: " + info.FullName, e);
                System.DateTime now = System.DateTime.UtcNow;
                info.LastWriteTimeUtc = now;
                info.CreationTimeUtc = now;
                this.lastWriteTimeUtcTicks = now.Ticks;
                this.createTimeUtcTicks = now.Ticks;
            }
            this.size = info.Length;
        }

        public long LastWriteTimeUTCTicks
        {
            get
            {
                return this.lastWriteTimeUtcTicks;
            }
        }

        public long CreateTimeUTCTicks
        {
            get
            {
                return this.createTimeUtcTicks;
            }
        }

        public long Size
        {
            get
            {
                return this.size;
            }
        }

        /// <summary>
        /// Writes the last-write ticks, then the creation ticks, then the size, prefixed m, c and
        /// s.
        /// </summary>
        public override string ToString()
        {
            return string.Format("m{0} c{1} s{2}", this.lastWriteTimeUtcTicks, this.createTimeUtcTicks, this.size);
        }
    }
}
