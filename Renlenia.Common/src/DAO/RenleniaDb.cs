/*
 * Provides one lazily created database operator for the main data file, opened with WAL journaling
 * and normal synchronous mode. When its tables are first needed, it creates the property table,
 * records schema versions, and creates the locked-file and sync-error tables.
 */
using log4net;
using System;
using SyvoNor.Utils;

namespace Renlenia.Common.DAO
{
    public sealed class RenleniaDb : SQLOperator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RenleniaDb));
        // Loaded by .Net Framework thread safely.
        private static readonly Lazy<RenleniaDb> instance = new Lazy<RenleniaDb>(() => new RenleniaDb());

        /// <summary>
        /// Like EventDb, one instance over the main database file under the application data folder.
        /// </summary>
        private RenleniaDb() : base(
                () => DirectoryUtils.RENLENIA_DB_FILE, SynchronousMode.Normal,
                JournalMode.Wal)
        {
        }

        public static RenleniaDb Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Each DAO's table creation is followed by saving that DAO's schema version.
        /// </summary>
        protected override void CreateTable()
        {
            PropertyDAO.CreateTable(Instance, PropertyDAO.TABLE_PROPERTY);

            RenleniaObjectDAO.SaveLatestSchemaVersion();
            LockedFileDAO.CreateTable();
            LockedFileDAO.SaveSchemaVersion();

            SyncErrorsDAO.CreateTable();
            SyncErrorsDAO.SaveLatestSchemaVersion();
        }
    }
}
