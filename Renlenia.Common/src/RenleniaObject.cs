/*
 * Describes one synced file or folder as an immutable value holding its path, version, hash,
 * times, size, signature file and local extended attributes. Objects are created only through the
 * nested Builder, which checks the path and version, and for files also the sizes, times and hash,
 * before Build passes every field to the private constructor. Derived properties compare the local
 * record with the server size and hash kept in the extended attributes. IsSameWithOnDiskFile
 * checks the record against the file on disk, including sync placeholders. Equality and hashing
 * cover path, version, folder flag, times, size and hash only.
 */
using Newtonsoft.Json;
using SyvoNor.Utils;
using Renlenia.Common;
using Pri.LongPath;
using System;
using System.Security.AccessControl;

namespace Renlenia.Common {
  /// <summary>
  /// 文件系统对象类.
  /// </summary>
  public class RenleniaObject {
    /// <summary>
    /// Marks a missing signature CRC32. A Builder starts with it, ClearSigInfo restores it, and
    /// IsSigFileValid reads it as no signature.
    /// </summary>
    public const long INVALID_CRC32_VALUE = -1L;

    /// <summary>
    /// The fourteen object columns in the order that RenleniaObjectDAO reads and binds them.
    /// </summary>
    public const string FIELDS = "dir_path, file_name, version, dir, hash, mtime, ctime, size, sig, sigcrc32, "
      + "localexattr, use_cache_space, image, tblId";

    /// <summary>
    /// FIELDS after the sandboxId column that the query over several object tables adds.
    /// </summary>
    public const string FIELDS_WITH_SANDBOX_ID = "sandboxId, " + FIELDS;

    /// <summary>
    /// The object table's columns. The three columns that came with schema 12 default to 0 or
    /// NULL, so rows copied in without them read as not cached, not an image, no thumbnail.
    /// </summary>
    public const string COLUMN_DEFINITION = "dir_path TEXT NOT NULL, file_name TEXT NOT NULL, "
      + "version INTEGER NOT NULL, dir INTEGER, hash TEXT, mtime INTEGER, ctime INTEGER, size INTEGER, "
      + "sig TEXT, sigcrc32 INTEGER, localexattr TEXT, use_cache_space INTEGER DEFAULT 0, "
      + "image INTEGER DEFAULT 0, tblId TEXT";

    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(RenleniaObject));

    /// <summary>获取该对象的 RenleniaPath</summary>
    public RenleniaPath NsPath { get; }

    /// <summary>是否是文件夹</summary>
    public bool Dir { get; }

    /// <summary>文件的 SHA256HashBase64, nullable</summary>
    public string SHA256HashBase64 { get; }

    /// <summary>文件大小</summary>
    public long Size { get; }

    /// <summary>修改时间</summary>
    public long ModifiedTime { get; }

    /// <summary>创建时间</summary>
    public long CreateTime { get; }

    /// <summary>文件版本</summary>
    public long Version { get; }

    /// <summary>签名文件的绝对路径</summary>
    public string SigFileAbsolutePath { get; }

    /// <summary>签名文件相对于签名目录的相对路径</summary>
    public string SigFileRelativePath {
      // Skips the signature directory's length plus one for the separator after it. So with that
      // directory as D, D + "\a\b.sig" gives "a\b.sig". The Builder's SigFilePath only accepts
      // absolute paths that start this way.
      get {
        if (this.SigFileAbsolutePath == null) {
          return null;
        }
        return this.SigFileAbsolutePath.Substring(DirectoryUtils.PATH_RDIFF_SIG_DIR.Length + 1);
      }
    }

    /// <summary>签名文件的 crc32, 无效时为 -1</summary>
    public long SigFileCRC32 { get; }

    /// <summary>本地额外属性</summary>
    public LocalNSExAttribute LocalExAttr { get; }

    /// <summary>是否使用了缓存空间</summary>
    public bool UseCacheSpace { get; }

    /// <summary>是否是图片</summary>
    public bool IsImage { get; }

    /// <summary>对应的缩略图的 id</summary>
    public string ThumbnailId { get; }

    /// <summary>服务器端对象的大小或 hash 是否与本地对象不同</summary>
    public bool IsServerObjectDiffernt {
      // Folders, and objects without extended attributes, always report false. Different sizes
      // always report true. With equal sizes, the hashes are compared only when a server hash is
      // known. For example, server size 100, local size 120 gives true, while server size 100,
      // local size 100 and a null server hash gives false.
      get {
        if (this.LocalExAttr == null) {
          return false;
        }
        if (this.Dir) {
          return false;
        }
        if (this.LocalExAttr.ServerSize == this.Size) {
          if (this.LocalExAttr.ServerSHA256HashBase64 != null) {
            return !this.LocalExAttr.ServerSHA256HashBase64.Equals(this.SHA256HashBase64);
          }
          return false;
        }
        return true;
      }
    }

    /// <summary>签名信息是否有效</summary>
    public bool IsSigFileValid {
      get {
        // A set CRC32 or a non-empty path alone is not enough; both are needed.
        if (this.SigFileCRC32 != INVALID_CRC32_VALUE) {
          return !string.IsNullOrEmpty(this.SigFileAbsolutePath);
        }
        return false;
      }
    }

    /// <summary>服务器端文件大小</summary>
    public long ServerSize {
      get {
        // Falls back to the local size when there are no extended attributes.
        return this.LocalExAttr?.ServerSize ?? this.Size;
      }
    }

    /// <summary>服务器端文件的 SHA256HashBase64</summary>
    public string ServerSha256HashBase64 {
      get {
        // Falls back to the local hash when there are no extended attributes or their server hash
        // is null.
        return this.LocalExAttr?.ServerSHA256HashBase64 ?? this.SHA256HashBase64;
      }
    }

    /// <summary>
    /// Private, so objects come only from Builder.Build and go through its argument checks. Values
    /// are stored as given.
    /// </summary>
    private RenleniaObject(RenleniaPath nsPath,
      long version,
      bool dir,
      string sha256HashBase64,
      long size,
      long mtime,
      long ctime,
      string sigPath,
      long sigFileCrc32,
      LocalNSExAttribute ex,
      bool usingCacheSpace,
      bool isImage,
      string thumbnailId) {
      this.NsPath = nsPath;
      this.Version = version;
      this.Dir = dir;
      this.SHA256HashBase64 = sha256HashBase64;
      this.Size = size;
      this.ModifiedTime = mtime;
      this.CreateTime = ctime;
      this.SigFileAbsolutePath = sigPath;
      this.SigFileCRC32 = sigFileCrc32;
      this.LocalExAttr = ex;
      this.UseCacheSpace = usingCacheSpace;
      this.IsImage = isImage;
      this.ThumbnailId = thumbnailId;
    }

    /// <summary>如果本地文件存在且与对象一致则返回 true</summary>
    public bool IsSameWithOnDiskFile() {
      // A folder matches as long as a directory exists at its absolute path.
      var localPath = this.NsPath.ToAbsolutePath();
      if (this.Dir) {
        return Directory.Exists(localPath);
      }
      if (!File.Exists(localPath)) {
        return false;
      }

      var fingerprint = new FileFingerprint(localPath);
      // A placeholder counts as this object only if it belongs to this object's sandbox and its
      // command resolves to the same path. Times and size are not compared.
      if (NsSyncPlaceholder.IsPlaceholder(localPath)) {
        NsSyncPlaceholder placeholder;
        try {
          placeholder = NsSyncPlaceholder.Read(localPath);
        } catch (PlaceholderDataCorruptedException) {
          log.Warn("占位符检查失败，文件" + localPath + "中不含等信息，认为文件与对象一致");
          return true;
        }

        if (placeholder == null) {
          return false;
        }

        // 不属于此 Sandbox 的占位符
        if (!this.NsPath.Sandbox.Identifier.Equals(placeholder.SandboxId)) {
          return false;
        }
        var command = placeholder.ToCommand(this.NsPath.Sandbox);
        return this.NsPath.Equals(command.RenleniaPath);
      }

      // 首先检查简单属性
      if (fingerprint.LastWriteTimeUTCTicks != this.ModifiedTime) {
        return false;
      }
      if (fingerprint.CreateTimeUTCTicks != this.CreateTime) {
        return false;
      }
      if (fingerprint.Size == this.Size) {
        return true;
      }
      if (this.LocalExAttr != null) {
        return fingerprint.Size == this.LocalExAttr.ServerSize;
      }
      return false;
    }

    public override string ToString() {
      return "RenleniaObject [nsPath=" + this.NsPath + ", version=" + this.Version + ", dir=" + this.Dir +
        ", sha256HashBase64=" + this.SHA256HashBase64 + ", modifiedTime=" + this.ModifiedTime + ", createTime=" + this.CreateTime + ", size=" + this.Size +
        ", sigFileAbsolutePath=" + this.SigFileAbsolutePath + ", sigFileCrc32=" + this.SigFileCRC32 + ", localExAttr" + (this.LocalExAttr?.ToString() ?? "null") +
        ", cache=" + this.UseCacheSpace + ", isImage = " + this.IsImage + ", thumbnailId = " + this.ThumbnailId + "]";
    }

    /// <summary>
    /// Two null hashes count as equal, but a null hash on one side only does not. Signature,
    /// extended-attribute, cache, image and thumbnail fields are ignored, just as in GetHashCode.
    /// </summary>
    public override bool Equals(object obj) {
      bool result = false;
      if (obj is RenleniaObject) {
        var o = (RenleniaObject)obj;
        if (o.CreateTime == this.CreateTime &&
            o.Dir == this.Dir &&
            o.ModifiedTime == this.ModifiedTime &&
            o.NsPath.Equals(this.NsPath) &&
            o.Size == this.Size &&
            o.Version == this.Version) {
          if (o.SHA256HashBase64 == null) {
            if (this.SHA256HashBase64 == null) {
              result = true;
            }
          } else {
            if (o.SHA256HashBase64.Equals(this.SHA256HashBase64)) {
              result = true;
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Folds each long into an int by XORing it with its high half; for example, Size 0x100000002
    /// contributes 2 ^ 1 = 3. Booleans add 1231 or 1237, and a null hash adds nothing, so the
    /// result stays consistent with Equals.
    /// </summary>
    public override int GetHashCode() {
      const int prime = 31;
      int result = 1;
      result = prime * result + (int)(this.CreateTime ^ (this.CreateTime >> 32));
      result = prime * result + (int)(this.ModifiedTime ^ (this.ModifiedTime >> 32));
      result = prime * result + (this.Dir ? 1231 : 1237);
      result = prime * result + this.NsPath.GetHashCode();
      result = prime * result + (int)(this.Size ^ (this.Size >> 32));
      result = prime * result + (int)(this.Version ^ (this.Version >> 32));
      if (this.SHA256HashBase64 != null) {
        result = prime * result + this.SHA256HashBase64.GetHashCode();
      }
      return result;
    }

    /// <summary>
    /// Path, version and folder flag are fixed when the builder is created; the other fields are
    /// set through chained calls before Build. Size and times start at -1 and the CRC32 at the
    /// invalid marker, so a folder builder that never sets them keeps those values.
    /// </summary>
    public class Builder {

      private readonly long version;
      private readonly bool dir;
      private string sha256HashBase64;
      private long fileSize = -1;
      private long modifiedTime = -1;
      private long createTime = -1;
      private string sigFileAbsolutePath;
      private long sigFileCrc32 = INVALID_CRC32_VALUE;
      private LocalNSExAttribute ex;
      private bool cache;
      private bool isImage;
      private string thumbnailId;

      private RenleniaPath path;

      private Builder(RenleniaPath path, long version, bool isDir) {
        // Every builder, folders included, needs a non-null path and a positive version.
        if (path == null || version <= 0) {
          throw new System.ArgumentException();
        }
        this.path = path;
        this.version = version;
        this.dir = isDir;
      }

      public static Builder DirectoryBuilder(RenleniaPath path, long version) {
        return new Builder(path, version, true);
      }

      /// <summary>
      /// Takes last-write time, creation time and size from the fingerprint, so an unchanged file
      /// later passes the checks in IsSameWithOnDiskFile.
      /// </summary>
      public static Builder FileBuilder(RenleniaPath path, FileFingerprint fingerprint, long version, string sha256HashBase64) {
        return FileBuilder(path, fingerprint.LastWriteTimeUTCTicks, fingerprint.CreateTimeUTCTicks, fingerprint.Size, version, sha256HashBase64);
      }

      public static Builder FileBuilder(RenleniaPath path, long mtime, long ctime, long size, long version, string sha256HashBase64) {
        // Size and times must be non-negative, so zero is accepted, and the version must be
        // positive. The path and the hash must not be null.
        Preconditions.CheckArgument(
            size >= 0 && version > 0 && mtime >= 0 && ctime >= 0,
            string.Format("File attrs error, size[{0}] version[{1}] mtime[{2}] ctime[{3}].",
            size, version, mtime, ctime));
        var p = Preconditions.CheckNotNull(path, "RenleniaPath may not be null.");
        Preconditions.CheckNotNull(sha256HashBase64, "Hash may not be null.");
        return new Builder(path, version, false) {
          sha256HashBase64 = sha256HashBase64,
          fileSize = size,
          modifiedTime = mtime,
          createTime = ctime
        };
      }

      /// <summary>从一个旧对象构造继承 builder</summary>
      public static Builder FileBuilder(RenleniaObject oldObject) {
        // Copies every field, so callers can change a few through the setters while path, version
        // and folder flag stay as they were. This factory skips the size, time and hash checks,
        // and a folder object yields a folder builder.
        return new Builder(oldObject.NsPath, oldObject.Version, oldObject.Dir) {
          sha256HashBase64 = oldObject.SHA256HashBase64,
          fileSize = oldObject.Size,
          modifiedTime = oldObject.ModifiedTime,
          createTime = oldObject.CreateTime,
          sigFileAbsolutePath = oldObject.SigFileAbsolutePath,
          sigFileCrc32 = oldObject.SigFileCRC32,
          ex = oldObject.LocalExAttr,
          cache = oldObject.UseCacheSpace,
          isImage = oldObject.IsImage,
          thumbnailId = oldObject.ThumbnailId
        };
      }

      public Builder SigFilePath(string var) {
        // Null clears the path, and a relative path is placed under the signature directory. An
        // absolute path must start with that directory, compared case-insensitively, with a
        // separator right after it. So both the directory itself and a sibling such as "C:\sig2\a"
        // under "C:\sig" throw ArgumentException.
        if (var == null) {
          this.sigFileAbsolutePath = null;
        } else if (!Path.IsPathRooted(var)) {
          this.sigFileAbsolutePath = Path.Combine(DirectoryUtils.PATH_RDIFF_SIG_DIR, var);
        } else {
          var prefix = DirectoryUtils.PATH_RDIFF_SIG_DIR;
          if (var.Length <= prefix.Length ||
              !var.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase) ||
              var[prefix.Length] != Path.DirectorySeparatorChar) {
            throw new ArgumentException(var + " is notIn");
          } else {
            this.sigFileAbsolutePath = var;
          }
        }
        return this;
      }

      public Builder SigFileCRC32(long val) {
        // Setting the CRC32 alone does not make the signature valid; IsSigFileValid also needs a
        // non-empty path.
        this.sigFileCrc32 = val;
        return this;
      }

      /// <summary>清理签名信息</summary>
      public Builder ClearSigInfo() {
        // Resets both parts together, so IsSigFileValid returns false for the built object.
        this.sigFileCrc32 = INVALID_CRC32_VALUE;
        this.sigFileAbsolutePath = null;
        return this;
      }

      public Builder LocalExAttr(LocalNSExAttribute val) {
        this.ex = val;
        return this;
      }

      public Builder UseCacheSpace(bool useCacheSpace) {
        this.cache = useCacheSpace;
        return this;
      }

      public Builder IsImage(bool isImage) {
        this.isImage = isImage;
        return this;
      }

      public Builder ThumbnailId(string tblId) {
        this.thumbnailId = tblId;
        return this;
      }

      /// <summary>获取当前 Builder 中的 path</summary>
      public RenleniaPath NsPath {
        get { return this.path; }
      }

      public RenleniaObject Build() {
        // Each call builds a new object from the current fields, so one builder can be changed and
        // built again.
        return new RenleniaObject(this.NsPath,
          this.version,
          this.dir,
          this.sha256HashBase64,
          this.fileSize,
          this.modifiedTime,
          this.createTime,
          this.sigFileAbsolutePath,
          this.sigFileCrc32,
          this.ex,
          this.cache,
          this.isImage,
          this.thumbnailId);
      }
    }
  }
}
