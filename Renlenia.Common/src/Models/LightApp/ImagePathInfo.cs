/*
 * JSON model pairing a host file path with an image name, written under the keys hostFilePath and
 * imageName.
 */
using Newtonsoft.Json;

namespace Renlenia.Common.Models.LightApp
{
  [JsonObject(MemberSerialization.OptIn)]
  public class ImagePathInfo
  {
    public ImagePathInfo() {}

    [JsonProperty("hostFilePath")]
    public string HostFilePath { get; set; }

    [JsonProperty("imageName")]
    public string ImageName { get; set; }
  }
}
