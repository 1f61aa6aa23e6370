using Renlenia.Common.Constants;
using SyvoNor.Utils;

namespace Renlenia.Common.Helpers
{
    /// <summary>
    /// A file or folder that the user keeps on this computer ("pinned") carries the pin alternate
    /// data stream.
    /// </summary>
    public static class ItemPinHelper
    {
        public static bool IsCurrentPathPinned(string path)
        {
            return !string.IsNullOrEmpty(path) && NTFSUtils.IsAdsStreamExists(path, AlternateDataStreamNames.NS_DATA_PIN_ADS);
        }
    }
}
