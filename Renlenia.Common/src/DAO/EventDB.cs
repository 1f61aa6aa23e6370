/*
 * Provides a single shared connection to the event database file, configured with normal
 * synchronous mode and WAL journaling, and defines its table setup: the "Global" property table,
 * the event schema version, then the event table.
 */
using System;
using log4net;
using SyvoNor.Utils;

namespace Renlenia.Common.DAO
{
    public sealed class EventDb : SQLOperator
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (EventDb));

        private EventDb() : base(
                () => DirectoryUtils.RENLENIA_EVENT_DB_FILE, SynchronousMode.Normal,
                JournalMode.Wal)
        {
        }

        /// <summary>
        /// Lazy builds the instance on first access to Instance, at most once, even when several
        /// threads ask at the same time.
        /// </summary>
        private static readonly Lazy<EventDb> _db = new Lazy<EventDb>(() => new EventDb());

        public static EventDb Instance => _db.Value;

        protected override void CreateTable()
        {
            PropertyDAO.CreateTable(Instance, "Global");
            EventDAO.SaveSchemaVersion();
            EventDAO.CreateTable();
        }
    }
}
