using log4net;
using SQLOperator;
using System;
using Renlenia.Common.DAO.Antiattrition;
using SyvoNor.Utils;

namespace Renlenia.Common.DAO
{
    public sealed class RenleniaDb : SQLOperator.SQLOperator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(RenleniaDb));
        // Loaded by .Net Framework thread safely.
        private static readonly Lazy<RenleniaDb> instance = new Lazy<RenleniaDb>(() => new RenleniaDb());

        public static RenleniaDb Instance
        {
            get
            {
                return instance.Value;
            }
        }

        /// <summary>
        /// Creates only the shared tables. Per-folder config and object tables are created by
        /// NSSandboxDAO.InitSandbox.
        /// </summary>
        protected override void CreateTable()
        {
            PropertyDAO.CreateTable(Instance, PropertyDAO.TABLE_PROPERTY);

            RenleniaObjectDAO.SaveLatestSchemaVersion();
            LockedFileDAO.CreateTable();
            LockedFileDAO.SaveLatestSchemaVersion();

            SyncErrorsDAO.CreateTable();
            SyncErrorsDAO.SaveLatestSchemaVersion();
        }
    }
}
