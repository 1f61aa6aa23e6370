/*
 * JSON payload describing one item to transfer. To ModelBase's sandbox ids it adds the item's
 * path, thumbnail details, how it is to be opened, and its size, version and pin flag, and only
 * JsonProperty members are written.
 */
using System;
using Newtonsoft.Json;

namespace Renlenia.Common.Models.ShellNamespace
{
  [JsonObject(MemberSerialization.OptIn)]
  public class DataTransferModel : ModelBase
  {
    public DataTransferModel()
    {

    }
    // 完整的客户端映射路径，或者是Outbox里文件的绝对路径
    [JsonProperty("fullPath")]
    public String FullPath { get; set; }

    // tmbId, 用于outlook下载缩略图
    [JsonProperty("tblId")]
    public String ThumbnailId { get; set; }

    // type of thumbnail, ont used
    [JsonProperty("tblType")]
    public String ThumbnailType { get; set; }

    // 是否打开文件， 还是 OpenWith
    [JsonProperty("openType")]
    public FileOpenType OpenType { get; set; }

    [JsonProperty("size")]
    public long Size { get; set; }

    [JsonProperty("version")]
    public long Version { get; set; }

    [JsonProperty("pinToDisk")]
    public bool PinToDisk { get; set; }
  }
}
