/*
 * Serializable lists of files and folders to compress, with a pin flag that the constructor sets
 * to false; the hash ignores the order of entries within each list.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SyvoNor.Utils;

namespace Renlenia.Common.Models.ShellNamespace
{
  [JsonObject(MemberSerialization.OptIn)]
  public class CompressDataModel
  {
    /// <summary>
    /// Lets Json.NET build instances and fill the private setters from the JsonProperty keys.
    /// </summary>
    [JsonConstructor]
    private CompressDataModel()
    {
    }

    public CompressDataModel(List<string> compressFiles, List<string> compressFolders)
    {
      Preconditions.CheckNotNull(compressFiles != null || compressFolders != null,
                                 "compress item can not be null");
      CompressFiles = compressFiles;
      CompressFolders = compressFolders;
      PinToDisk = false;
    }

    [JsonProperty("compressFiles")]
    public List<string> CompressFiles { get; private set; }

    [JsonProperty("compressFolders")]
    public List<string> CompressFolders { get; private set; }

    [JsonProperty("pinToDisk")]
    public bool PinToDisk { get; private set; }

    /// <summary>
    /// False when both lists are null or empty.
    /// </summary>
    public bool IsValid
    {
      get
      {
        return (CompressFiles != null && CompressFiles.Any()) ||
               (CompressFolders != null && CompressFolders.Any());
      }
    }

    public override int GetHashCode()
    {
      var hashCode = 398001930;
      hashCode = hashCode * -1521134295 + GetOrderIndependentHashCode(CompressFiles);
      hashCode = hashCode * -1521134295 + GetOrderIndependentHashCode(CompressFolders);
      return hashCode;
    }

    /// <summary>
    /// Multiplies the non-zero element hashes starting from 17, so order does not matter: hashes 3
    /// and 5 give 255 either way. A null list gives 0 and an empty one gives 17.
    /// </summary>
    private static int GetOrderIndependentHashCode<T>(IEnumerable<T> source)
    {
      if (source == null)
      {
        return 0;
      }

      return source.Select(element => EqualityComparer<T>.Default.GetHashCode(element))
                   .Where(h => h != 0)
                   .Aggregate(17, (current, h) => current * h);
    }
  }
}
