/*
 * Request naming one path in a sandbox; NsPath is get-only and set once by the constructor.
 */
using Newtonsoft.Json;

namespace Renlenia.Common.Models.Outlook
{
  [JsonObject(MemberSerialization.OptIn)]
  public class NsItemRequest : ModelBase
  {
    [JsonProperty("nsPath")] public string NsPath { get; }

    public NsItemRequest(long sndId, long sndMagic, string nsPath)
    {
      NsPath = nsPath;
      SandboxId = sndId;
      SandboxMagic = sndMagic;
    }
  }
}
