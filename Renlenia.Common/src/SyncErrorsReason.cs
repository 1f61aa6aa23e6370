/*
 * Reasons a sync can fail, with UNKNOWN at zero as the default.
 */
namespace Renlenia.Common
{
  public enum SyncErrorsReason
  {
    UNKNOWN = 0,
    LIMIT_UPLOAD_SIZE,
    VIRUS_DETECTED,
    ILLEGAL_CHARACTER,
    RESERVED_NAME
  }
}
