namespace Renlenia.Common.DAO
{
    /// <summary>
    /// The table of paths that failed to sync and why (SyncErrorsReason), in the main database.
    /// </summary>
    public class SyncErrorsDAO
    {
        private const string TABLE_SYNC_ERRORS = "sync_errors";

        /// <summary>
        /// Stored through SaveLatestSchemaVersion. Raise it whenever the table layout changes.
        /// </summary>
        public const int LATEST_SCHEMA_VERSION = 1;

        internal static void CreateTable()
        {
            RenleniaDb.Instance.ExecuteSQLNonQuery<object>(cmd =>
            {
                // IF NOT EXISTS makes this repeatable. UNIQUE allows one row per path within a
                // sandbox.
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS " + TABLE_SYNC_ERRORS
                                  + " (id INTEGER PRIMARY KEY, sandbox_id INTEGER, path TEXT, reason INTEGER,"
                                  + " UNIQUE(sandbox_id, path))";
                cmd.ExecuteNonQuery();
                return null;
            });
        }

        internal static void SaveLatestSchemaVersion()
        {
            // Saved as the decimal string, for example "1".
            PropertyDAO.Save(RenleniaDb.Instance, PropertyDAO.TABLE_PROPERTY,
                Property.PROPERTY_KEY_SYNC_ERROR_DAO_SCHAME_VERSION, LATEST_SCHEMA_VERSION.ToString());
        }
    }
}
