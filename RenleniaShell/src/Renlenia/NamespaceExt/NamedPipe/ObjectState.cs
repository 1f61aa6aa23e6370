namespace Renlenia.NamespaceExt.NamedPipe
{
    /// <summary>
    /// The sync engine's object states, as the overlay pipe answers them (ObjectStateInfo.ObjectState).
    /// </summary>
    public static class ObjectState
    {
        public const int OS_Unknown = IconOverlayPipeClient.RENLENIA_STATE_WRONG_PATH;
        /// <summary>
        /// A new local item that waits to be uploaded.
        /// </summary>
        public const int OS_NewUnprepared = IconOverlayPipeClient.RENLENIA_STATE_SYNCING;
        public const int OS_Synced = IconOverlayPipeClient.RENLENIA_STATE_UPTODATE;
        public const int OS_Preparing = IconOverlayPipeClient.RENLENIA_STATE_PENDING;
        public const int OS_Fatal = IconOverlayPipeClient.RENLENIA_STATE_IGNORED;
        /// <summary>
        /// Locked by another user, who is named in the answer's payload.
        /// </summary>
        public const int OS_NewConflict = IconOverlayPipeClient.RENLENIA_STATE_LOCKED;
        public const int OS_Conflict = IconOverlayPipeClient.RENLENIA_STATE_READONLY;
        public const int OS_Packing = IconOverlayPipeClient.RENLENIA_STATE_PLACEHOLDER;
    }
}
