namespace Renlenia.Common
{
  /// <summary>
  /// NotSynced is the zero value and the default state.
  /// </summary>
  public enum SandboxSyncState
  {
    NotSynced = 0,
    SyncedToDisk,
    SyncPlaceholder,
    /// <summary>
    /// The sync folder is bound to a local folder: the same state as SyncedToDisk.
    /// </summary>
    LocalPathSet = SyncedToDisk,
    /// <summary>
    /// The sync folder has a local folder whose sync rule syncs nothing.
    /// </summary>
    RuleSyncNone = 3
  }
}
