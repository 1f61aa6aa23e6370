namespace Renlenia.Common.DAO
{
    /// <summary>
    /// The table of server events kept in the event database, one JSON record a row.
    /// </summary>
    public class EventDAO
    {
        private const string TABLE_EVENTS = "events";

        public const int LATEST_SCHEMA_VERSION = 1;

        internal static void CreateTable()
        {
            EventDb.Instance.ExecuteSQLNonQuery<object>(cmd =>
            {
                cmd.CommandText = "CREATE TABLE IF NOT EXISTS " + TABLE_EVENTS
                                  + " (id INTEGER PRIMARY KEY, sandbox_id INTEGER, data TEXT NOT NULL)";
                cmd.ExecuteNonQuery();
                return null;
            });
        }

        internal static void SaveSchemaVersion()
        {
            PropertyDAO.Save(EventDb.Instance, PropertyDAO.TABLE_PROPERTY,
                Property.PROPERTY_KEY_EVENTDAO_SCHAME_VERSION, LATEST_SCHEMA_VERSION.ToString());
        }
    }
}
