namespace LogicNP.EZNamespaceExtensions
{
	/// <summary>
	/// Sync state an item reports through the Renlenia.Sync.State property. Where two names mean
	/// the same state they share a value.
	/// </summary>
	public enum SyncStatus : uint
	{
		None = 0,
		SS_NONE = None,
		UpToDate = 1,
		Syncing = 2,
		SS_SYNCING = Syncing,
		Error = 3,
		SS_ERROR = Error,
		Conflicted = 4,
		Pinned = 5,
		SS_AVAILABLE_OFFLINE = Pinned,
		Queued = 6,
		ReadyToSync = 7,
		Compressing = 8,
		SS_OFFLINE_ONLY = 9,
		SS_ONLINE_ONLY = 10,
		SS_NATURAL = 11,
		SS_PAUSED = 12,
	}
}
