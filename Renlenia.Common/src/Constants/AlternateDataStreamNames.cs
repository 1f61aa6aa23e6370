/*
 * Names of alternate data streams, each starting with the colon that joins a stream name to a file
 * path; the two sync constants share one value, so they address the same stream.
 */
namespace Renlenia.Common.Constants
{
  public static class AlternateDataStreamNames
  {
    public const string NS_SYNC_SHORTCUT_ADS = ":NSSyncFP";
    public const string NS_SYNC_FINGERPRINT_ADS = ":NSSyncFP";

    public const string NS_DATA_PIN_ADS = ":NsDataPin";
    public const string NS_PLACEHOLDER_ADS = ":NsPh";
    public const string NS_PLACEHOLDER_THUMBNAIL_ADS = ":NsPhTbl";
    public const string NS_ORIGINAL_DIR_ADS = ":NsOrigDir";
  }
}
