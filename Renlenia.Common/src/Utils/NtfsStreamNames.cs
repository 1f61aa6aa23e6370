using Renlenia.Common.Constants;

namespace Renlenia.Common.Utils
{
    /// <summary>
    /// Names of the alternate data streams that shortcuts, fingerprints and placeholders keep
    /// their data in, under the names their readers use.
    /// </summary>
    public static class NtfsStreamNames
    {
        public const string Shortcut = AlternateDataStreamNames.NS_SYNC_SHORTCUT_ADS;
        public const string Placeholder = AlternateDataStreamNames.NS_PLACEHOLDER_ADS;
        public const string Thumbnail = AlternateDataStreamNames.NS_PLACEHOLDER_THUMBNAIL_ADS;
    }
}
