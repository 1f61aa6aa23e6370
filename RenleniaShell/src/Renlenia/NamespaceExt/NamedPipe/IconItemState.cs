namespace Renlenia.NamespaceExt.NamedPipe
{
    /// <summary>
    /// The states of a file's icon, as the overlay pipe answers them (ObjectStateInfo.ObjectState).
    /// </summary>
    public static class IconItemState
    {
        public const int STATE_NONE = IconOverlayPipeClient.RENLENIA_STATE_WRONG_PATH;
        public const int STATE_UPLOADING = IconOverlayPipeClient.RENLENIA_STATE_SYNCING;
        public const int STATE_READY = IconOverlayPipeClient.RENLENIA_STATE_UPTODATE;
        public const int STATE_DOWNLOADING = IconOverlayPipeClient.RENLENIA_STATE_PENDING;
        public const int STATE_PAUSED = IconOverlayPipeClient.RENLENIA_STATE_IGNORED;
        public const int STATE_FAILURE = IconOverlayPipeClient.RENLENIA_STATE_LOCKED;
        public const int STATE_READY_WITHOUT_OFFLINE = IconOverlayPipeClient.RENLENIA_STATE_READONLY;
        /// <summary>
        /// Only a placeholder is on disk; the content is not cached locally.
        /// </summary>
        public const int STATE_NO_CACHE = IconOverlayPipeClient.RENLENIA_STATE_PLACEHOLDER;
    }
}
