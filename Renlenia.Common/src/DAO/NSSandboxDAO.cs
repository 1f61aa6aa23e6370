/*
 * Keeps each sandbox in its own pair of SQLite tables, a config table and an object table, whose
 * names share a suffix hashed from the sandbox ID and local path. Each public method wraps an
 * SqlOperation delegate and runs it on the shared RenleniaDb instance. InitSandbox reads every
 * existing sandbox, rejects a clash, then creates and fills both tables. ReadAllSandboxes finds
 * config tables by their name prefix and rebuilds each sandbox from the JSON stored there.
 * MigrateSandboxPath renames both tables because a new path changes the suffix.
 */
using log4net;
using Newtonsoft.Json;
using Rdiff;
using static Renlenia.Common.DAO.SQLOperator;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Text;
using SyvoNor.Utils;

namespace Renlenia.Common.DAO
{
    public class NSSandboxDAO
    {
        private const string OBJECT_TABLE_PREFIX = "sndobject";
        private const string CONFIG_TABLE_PREFIX = "sndconfig";

        protected const string PARAM_TABLE_PREFIX = "@tableprefix";

        private static readonly ILog log = LogManager.GetLogger(typeof(NSSandboxDAO));

        /// <summary>
        /// Hashes the ID's big-endian bytes followed by the UTF-8 path with MD5. Each byte becomes
        /// one or two lowercase hex digits with no zero padding, so 0x0A gives "a" and 0xFF gives
        /// "ff", and the suffix runs from 16 to 32 characters. Existing table names depend on this
        /// exact output, so any change to it leaves stored tables unreachable.
        /// </summary>
        private static string GetTableSuffix(NSSandbox sandbox)
        {
            HashAlgorithm md5 = new MD5Managed();
            byte[] id = SyvoNor.Utils.BinaryNumberUtils.ToBigEndianBytes(sandbox.ID);
            md5.TransformBlock(id, 0, id.Length, null, 0);
            byte[] path = SyvoNor.Utils.StringUtils.StringToUTF8Bytes(sandbox.LocalAbsPath);
            md5.TransformFinalBlock(path, 0, path.Length);
            byte[] result = md5.Hash;
            StringBuilder sb = new StringBuilder(result.Length * 2);
            for (int i = 0; i < result.Length; i++)
                sb.Append(Convert.ToString(result[i], 16));
            return sb.ToString();
        }

        public static string GetObjectTableName(string tableSuffix)
        {
            return OBJECT_TABLE_PREFIX + tableSuffix;
        }

        public static string GetConfigTableName(string tableSuffix)
        {
            return CONFIG_TABLE_PREFIX + tableSuffix;
        }

        public static string GetObjectTableName(NSSandbox sandbox)
        {
            return GetObjectTableName(GetTableSuffix(sandbox));
        }

        public static string GetConfigTableName(NSSandbox sandbox)
        {
            return GetConfigTableName(GetTableSuffix(sandbox));
        }

        /// <summary>
        /// Holds both table names built from a single suffix, so the hash is computed once per
        /// lookup.
        /// </summary>
        public class TableNamePair
        {
            private string mConfigTableName;
            private string mObjectTableName;

            public TableNamePair(string configTableName, string objectTableName)
            {
                this.mConfigTableName = configTableName;
                this.mObjectTableName = objectTableName;
            }

            public string ConfigTableName
            {
                get
                {
                    return mConfigTableName;
                }
            }

            public string ObjectTableName
            {
                get
                {
                    return mObjectTableName;
                }
            }
        }

        public static TableNamePair GetTableName(NSSandbox sandbox)
        {
            var tableSuffix = GetTableSuffix(sandbox);
            return new TableNamePair(GetConfigTableName(tableSuffix), GetObjectTableName(tableSuffix));
        }

        internal static SqlOperation<List<NSSandbox>> ReadAllSandboxesOp()
        {
            // Runs on the caller's command; InitSandboxOp reuses it inside its own operation
            // before creating tables.
            SqlOperation<List<NSSandbox>> op = delegate (SQLiteCommand cmd)
            {
                // Names are collected first and the reader is disposed before the same command is
                // reused for the property reads below.
                List<string> tableNames = new List<string>();
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = @type AND name LIKE @name";

                var sandboxTable = CONFIG_TABLE_PREFIX.Replace("table", "$0")
                                   .Replace("%", "%")
                                   .Replace(RenleniaObjectDAO.REVISION, RenleniaObjectDAO.REVISION);

                // The trailing % makes LIKE match every table whose name starts with the config
                // prefix, such as sndconfig followed by a hash suffix.
                sandboxTable = sandboxTable + "%";
                var nameParam = cmd.Parameters.AddWithValue("@name", sandboxTable);
                var typeParam = cmd.Parameters.AddWithValue("@type", "table");
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var tableName = reader.GetString(0);
                        tableNames.Add(tableName);
                    }
                }

                List<NSSandbox> rslt = new List<NSSandbox>();
                foreach (var tableName in tableNames)
                {
                    // Every matching table must hold the sandbox JSON; a missing entry throws and
                    // aborts the whole read rather than skipping that table.
                    var prop = PropertyDAO.SelectOp(tableName, RenleniaProperty.JSON_KEY_NSSANDBOX)(cmd);
                    if (prop == null)
                    {
                        throw new PropertyNotSetException("找不到托管配置, 名为 " + tableName);
                    }
                    var ns = NSSandbox.FromJson(prop.Value);
                    rslt.Add(ns);
                }
                log.Debug("所有托管配置: " + rslt);
                return rslt;
            };
            return op;
        }

        public static List<NSSandbox> ReadAllSandboxes()
        {
            return RenleniaDb.Instance.ExecuteSQLReader(ReadAllSandboxesOp(), false);
        }

        internal static SqlOperation<object> InitSandboxOp(NSSandbox sandbox, List<CapsOnPathBean> perms)
        {
            // Checked when the operation is built, so a null or empty list fails before any SQL
            // runs.
            Preconditions.CheckArgument(perms != null && perms.Count > 0);
            SqlOperation<object> op = delegate (SQLiteCommand cmd)
            {
                //check overlap
                foreach (var current in ReadAllSandboxesOp()(cmd))
                {
                    // A sandbox is rejected if its ID is already stored, or if either local path
                    // lies inside the other; the throw happens before any table is created.
                    if (current.ID == sandbox.ID)
                        throw new FatalException("新建的托管配置与库中已有的配置具有相同的AccoutNo[" + sandbox + "], 配置为[" + current);
                    if (DirectoryUtils.IsDescendant(current.LocalAbsPath, sandbox.LocalAbsPath, true)
                        || DirectoryUtils.IsDescendant(sandbox.LocalAbsPath, current.LocalAbsPath, true))
                    {
                        throw new FatalException("新建的托管配置包含与库中已有的配置： [" + sandbox + "], 配置为[" + current);
                    }
                }

                // The sandbox JSON saved here is what ReadAllSandboxesOp later looks up, and the
                // permissions JSON is what GetPathPerms reads.
                TableNamePair tableNamePair = GetTableName(sandbox);
                object opConfig = PropertyDAO.CreateTableOp(tableNamePair.ConfigTableName)(cmd);
                opConfig = PropertyDAO.SaveOp(tableNamePair.ConfigTableName, new Property(RenleniaProperty.JSON_KEY_NSSANDBOX,
                    sandbox.ToJson()))(cmd);
                opConfig = PropertyDAO.SaveOp(tableNamePair.ConfigTableName, new Property(RenleniaProperty.JSON_KEY_CAPS_ON_PATH,
                    JsonUtils.SerializeObject(perms)))(cmd);
                var op1 = RenleniaObjectDAO.CreateObjectTableOp(tableNamePair.ObjectTableName)(cmd);
                // The current schema version is recorded after the object table exists.
                RenleniaObjectDAO.SaveLatestSchemaVersionOp()(cmd);
                return null;
            };
            return op;
        }

        public static void InitSandbox(NSSandbox sandbox, List<CapsOnPathBean> perms)
        {
            var rslt = RenleniaDb.Instance.ExecuteSQLNonQuery(InitSandboxOp(sandbox, perms), false);
        }

        internal static SqlOperation<object> RemoveSandboxOp(NSSandbox sandbox)
        {
            log.Debug("移除托管配置: " + sandbox);
            SqlOperation<object> op = delegate (SQLiteCommand cmd)
            {
                // The names are derived again from ID and path, so the sandbox passed in must
                // match the one the tables were created with.
                TableNamePair tpn = GetTableName(sandbox);
                cmd.CommandText = "DROP TABLE " + tpn.ConfigTableName;
                cmd.ExecuteNonQuery();
                cmd.CommandText = "DROP TABLE " + tpn.ObjectTableName;
                var rslt = cmd.ExecuteNonQuery();
                return null;
            };
            return op;
        }

        public static void RemoveSandbox(NSSandbox sandbox)
        {
            var rslt = RenleniaDb.Instance.ExecuteSQLNonQuery(RemoveSandboxOp(sandbox), false);
        }

        [Obsolete]
        public static void PutMonoPerm(NSSandbox sandbox, SandboxACL.SandboxPermission permission)
        {
        }

        /// <summary>
        /// Returns MANAGE for every sandbox without reading the database.
        /// </summary>
        [Obsolete]
        public static SandboxACL.SandboxPermission GetMonoPerm(NSSandbox sandbox)
        {
            return SandboxACL.SandboxPermission.MANAGE;
        }

        public static List<CapsOnPathBean> GetPathPerms(NSSandbox sandbox)
        {
            var prop = PropertyDAO.Get(RenleniaDb.Instance, GetConfigTableName(sandbox),
                RenleniaProperty.JSON_KEY_CAPS_ON_PATH);
            // A sandbox with no stored permissions yields an empty list, not null.
            if (prop == null)
            {
                return new List<CapsOnPathBean>();
            }

            return JsonUtils.DeserializeObject<List<CapsOnPathBean>>(prop.Value);
        }

        /// <summary>
        /// Serializes the list as JSON under the key GetPathPerms reads, in the sandbox's config
        /// table.
        /// </summary>
        public static void PutPathPerms(NSSandbox sandbox, List<CapsOnPathBean> bean)
        {
            PropertyDAO.Save(RenleniaDb.Instance, GetConfigTableName(sandbox), RenleniaProperty.JSON_KEY_CAPS_ON_PATH,
                JsonUtils.SerializeObject(bean));
        }

        public static void MigrateSandboxPath(NSSandbox oldSandbox, string newHome)
        {
            // The new sandbox keeps the old ID and Magic, so only the path part of the hash
            // changes. For example, moving to a new home yields a new suffix, and both tables are
            // renamed to it.
            SqlOperation<object> op = delegate (SQLiteCommand cmd)
            {
                NSSandbox newbox = new NSSandbox(
                    oldSandbox.ID, oldSandbox.Magic, newHome, false);

                TableNamePair from = NSSandboxDAO.GetTableName(oldSandbox);
                TableNamePair to = NSSandboxDAO.GetTableName(newbox);
                cmd.CommandText = "ALTER TABLE " + from.ConfigTableName + " RENAME TO " + to.ConfigTableName;
                var opConfig = cmd.ExecuteNonQuery();
                cmd.CommandText = "ALTER TABLE " + from.ObjectTableName + " RENAME TO " + to.ObjectTableName;
                var opObject = cmd.ExecuteNonQuery();

                // The stored sandbox JSON is rewritten so ReadAllSandboxes reports the new path
                // rather than the old one.
                PropertyDAO.SaveOp(to.ConfigTableName,
                    new Property(RenleniaProperty.JSON_KEY_NSSANDBOX, newbox.ToJson()))(cmd);
                return null;
            };

            var result = RenleniaDb.Instance.ExecuteSQLNonQuery(op, false);
        }
    }
}
