namespace Renlenia.Common
{
  /// <summary>
  /// NotSynced is the zero value and the default state.
  /// </summary>
  public enum SandboxSyncState
  {
    NotSynced = 0,
    SyncedToDisk,
    SyncPlaceholder
  }
}
