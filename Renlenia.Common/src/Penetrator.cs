namespace Renlenia.Common
{
    /// <summary>
    /// The display text of each file operation (FileVersionObjectInfo.GetOperationText).
    /// </summary>
    public static class Penetrator
    {
        /// <summary>
        /// These are compile-time constants, so an assembly that uses one keeps its own copy of the
        /// literal until that assembly is rebuilt.
        /// </summary>
        public const string CREATE = "Created";
        public const string EDIT = "Edited";
        public const string RENAME = "Renamed";
        public const string MOVE = "Moved";
        public const string COPY = "Copied";
        public const string DELETE = "Deleted";
        public const string RESTORE = "Restored";
        public const string PURGE = "Purged";
        public const string LOCK = "Locked";
        public const string UNLOCK = "Unlocked";
    }
}
