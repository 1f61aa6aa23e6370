/*
 * Abstract base that gives JSON models a sandbox id and magic value, written as sandboxId and
 * sandboxMagic under opt-in rules.
 */
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common.Models
{
  [JsonObject(MemberSerialization.OptIn)]
  public abstract class ModelBase
  {
    [JsonProperty("sandboxId")]
    public long SandboxId { get; set; }

    [JsonProperty("sandboxMagic")]
    public long SandboxMagic {get; set;}

    protected ModelBase() { }
  }
}
