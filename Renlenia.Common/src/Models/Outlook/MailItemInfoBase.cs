/*
 * JSON models for mail items, their attachments and related sandbox and share-link requests;
 * classes marked OptIn write only the members tagged JsonProperty. MailItemInfoBase keeps each
 * item on disk: MailItemDirPath names a folder under DirectoryUtils.PATH_MAIL_ITEMS_DIR by hashing
 * EntryId and creates it on first use, and WriteToFile serializes the whole object into
 * mailItem.json there. Both depend on EntryId, so it must be set before either is used.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Renlenia.Common.Helpers;
using SyvoNor.Utils;
using Pri.LongPath;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common.Models.Outlook
{
  public enum MailFolderType
  {
    Unknown,
    Inbox,
    Outbox,
    Drafts
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class NsItemInfo
  {
    public NsItemInfo() { }

    [JsonProperty("nsPath")] public string NsPath { get; set; }

    [JsonProperty("isDir")] public bool IsDir { get; set; }

    [JsonProperty("size")] public long Size { get; set; }

    [JsonIgnore] public string IconPath { get; set; }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class SandboxItemInfo : ModelBase
  {
    /// <summary>
    /// Passes the sandbox id and magic value to ModelBase; the class has no parameterless
    /// constructor.
    /// </summary>
    public SandboxItemInfo(long sndId, long sndMagic)
    {
      SandboxId = sndId;
      SandboxMagic = sndMagic;
    }

    [JsonProperty("sandboxName")] public string SandboxName { get; set; }

    [JsonProperty("isPrivate")] public bool IsPrivate { get; set; }

    [JsonProperty("isDefault")] public bool IsDefault { get; set; }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public class ShareLinkRequestModel
  {
    public ShareLinkRequestModel(string targetNsPath, string absPath, bool isInbox)
    {
      TargetNsPath = targetNsPath;
      FileAbsPath = absPath;
      IsInbox = isInbox;
    }

    [JsonProperty("targetPath")] public string TargetNsPath { get; set; }

    /// <summary>
    /// Serialized under the key AbsPath, capitalised unlike the sibling keys.
    /// </summary>
    [JsonProperty("AbsPath")] public string FileAbsPath { get; set; }

    /// <summary>
    /// inbox 附件下载之后 设置为 True
    /// </summary>
    [JsonProperty("isInbox")] public bool IsInbox { get; set; }
  }

  /// <summary>
  /// This class has no JsonObject attribute, so Json.NET's default opt-out rules serialize every
  /// public property except IsAttached, which JsonIgnore drops.
  /// </summary>
  public class AttachmentInfo
  {
    public AttachmentInfo() { }

    [JsonProperty("filename")] public string FileName { get; set; }

    [JsonProperty("size")] public long Size { get; set; }

    [JsonProperty("localAbsPath")] public string LocalAbsPath { get; set; }

    [JsonProperty("sharelink")] public string ShareLink { get; set; }

    // 是否已传输
    [JsonIgnore] public bool IsAttached { get; set; }
  }

  [JsonObject(MemberSerialization.OptIn)]
  public abstract class MailItemInfoBase
  {
    public const string MailItemJsonFileName = "mailItem.json";

    [JsonProperty("entryId")] public string EntryId { get; set; }

    [JsonProperty("attachments")] public List<AttachmentInfo> Attachments { get; set; }

    private readonly object _syncRoot = new object();

    /// <summary>
    /// The field is private but still serialized because it carries JsonProperty; UploadProgress
    /// reads and writes it only under _syncRoot, so threads that go through the property share one
    /// lock.
    /// </summary>
    [JsonProperty("uploadProgress")] private int _uploadProgress;

    public int UploadProgress
    {
      get
      {
        lock (_syncRoot)
        {
          return _uploadProgress;
        }
      }
      set
      {
        lock (_syncRoot)
        {
          _uploadProgress = value;
        }
      }
    }

    [JsonProperty("isUploadCompleted")] public bool IsUploadCompleted { get; set; }

    [JsonProperty("uploadDestPath")] public string UploadDestPath { get; set; }

    [JsonProperty("folderType")] public MailFolderType FolderType { get; set; }

    // directory to contain mailItem.json & attachments

    private string _mailItemDirPath;

    [JsonIgnore]
    public string MailItemDirPath
    {
      // Recomputes the cached path when it is empty or its folder no longer exists, then creates
      // the folder if it is missing, so reading this property can write to disk. The folder name
      // is computed from EntryId alone.
      get
      {
        if (string.IsNullOrEmpty(_mailItemDirPath) || !Directory.Exists(_mailItemDirPath))
        {
          var entryIdHash = HashAlgorithms.CalculateMd5HashString(EntryId);
          _mailItemDirPath = Path.Combine(DirectoryUtils.PATH_MAIL_ITEMS_DIR, entryIdHash);

          if (!Directory.Exists(_mailItemDirPath))
          {
            Directory.CreateDirectory(_mailItemDirPath);
          }
        }

        return _mailItemDirPath;
      }
    }

    protected MailItemInfoBase() { }

    /// <summary>
    /// Gets its folder through MailItemDirPath, so the folder exists before the UTF-8 JSON is
    /// written.
    /// </summary>
    public void WriteToFile()
    {
      var serializedJson = JsonUtils.SerializeObject(this);
      File.WriteAllText(Path.Combine(MailItemDirPath, MailItemJsonFileName), serializedJson,
        System.Text.Encoding.UTF8);
    }
  }
}
