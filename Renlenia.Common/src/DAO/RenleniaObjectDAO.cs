/*
 * Stores files and directories as rows in per-sandbox SQLite tables, reads them back, and migrates
 * the database schema forward to LATEST_SCHEMA_VERSION. Most features come in pairs: a private
 * builder returns a SQLOperator.SqlOperation that fills in a command's text and parameters, and a
 * public method hands that operation to RenleniaDb.Instance to run. Because every operation takes
 * the same command object, several can be chained inside one outer operation, as Replace,
 * deleteObjectsInDir and the upgrade steps do. Rows are keyed by the parent path plus the name,
 * and writers and readers share one column order, with NULL standing for absent or negative
 * values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using Renlenia.Common.Helpers;
using SyvoNor.Utils;
using log4net;

namespace Renlenia.Common.DAO
{
	/// <summary>
	/// Has no instance members. The table for a sandbox is looked up through
	/// NSSandboxDAO.GetObjectTableName each time, so the same statements serve all sandboxes.
	/// </summary>
	public class RenleniaObjectDAO
	{
		#region Constants

		/// <summary>
		/// Column names of the object table, spliced directly into statement text. Renaming one
		/// here without a matching schema upgrade would make every query that uses it fail on
		/// existing databases.
		/// </summary>
		internal const string FIELD_DIR_PATH = "dir_path";
		internal const string FIELD_FILE_NAME = "file_name";
		internal const string FIELD_VERSION = "version";
		internal const string FIELD_DIR = "dir";
		internal const string FIELD_HASH = "hash";
		internal const string FIELD_MTIME = "mtime";
		internal const string FIELD_CTIME = "ctime";
		internal const string FIELD_SIZE = "size";
		internal const string FIELD_SIG = "sig";
		internal const string FIELD_SIGCRC32 = "sigcrc32";
		internal const string FIELD_LOCALEXATTR = "localexattr";
		internal const string FIELD_USE_CACHE_SPACE = "use_cache_space";
		internal const string FIELD_IMAGE = "image";
		internal const string FIELD_TBL_ID = "tblId";

		#endregion

		#region SQL Format Params

		private const string PARAM_PATH_PATTERN = "@path_pattern";
		private const string PARAM_DIR_PATH = "@dir_path";
		private const string PARAM_DIR_PATH_PREFIX = "@dir_path_prefix";
		private const string PARAM_FILE_NAME = "@file_name";
		private const string PARAM_VERSION = "@version";
		private const string PARAM_DIR = "@dir";
		private const string PARAM_HASH = "@sha256";
		private const string PARAM_MTIME = "@mtime";
		private const string PARAM_CTIME = "@ctime";
		private const string PARAM_SIZE = "@size";
		private const string PARAM_SIG = "@sig";
		private const string PARAM_CRC32 = "@crc32";
		private const string PARAM_LOCALEXATTR = "@localexattr";
		private const string PARAM_USE_CACHE_SPACE = "@use_cache_space";
		private const string PARAM_IMAGE = "@image";
		private const string PARAM_TBL_ID = "@tblId";
		private const string PARAM_TABLENAME = "@tablename";

		#endregion

		/// <summary>
		/// UpgradeSchema only reaches this value through its last branch, so a higher value needs a
		/// new step and branch there. ShouldUpgradeSchema and UpgradeSchema both refuse a stored
		/// version above it.
		/// </summary>
		public const int LATEST_SCHEMA_VERSION = 16;

		/// <summary>
		/// The schema revision as text.
		/// </summary>
		internal static readonly string REVISION = LATEST_SCHEMA_VERSION.ToString();

		/// <summary>
		/// The separator of Renlenia paths, which is also the LIKE escape character of the search.
		/// </summary>
		private static class Path
		{
			internal const char DIR_SEP = RenleniaPath.RENLENIA_PATH_SEPCHAR;
		}

		#region Private Static Constants

		private static ILog logger = LogManager.GetLogger(typeof(RenleniaObjectDAO));

		/// <summary>
		/// OBJECT_FIELDS must list the fourteen object columns in the order the readers use them:
		/// dir_path, file_name, version, dir, hash, mtime, ctime, size, sig, sigcrc32, localexattr,
		/// use_cache_space, image, tblId. ReadRenleniaObject reads them by ordinal 0 to 13, and the
		/// REPLACE statement binds its values in the same order.
		/// </summary>
		internal static readonly string OBJECT_FIELDS = RenleniaObject.FIELDS;
		/// <summary>
		/// Read by ReadRenleniaObjectLiteList by ordinal: dir_path, file_name, dir, mtime, size,
		/// localexattr.
		/// </summary>
		internal static readonly string OBJECT_LITE_FIELDS = NsObjectLite.FIELDS;

		#region Empty Parameters

		/// <summary>
		/// NULL parameters that InsertSql adds when a value is absent, meaning a null string or a
		/// negative number. One instance per placeholder is reused by every insert instead of a new
		/// parameter each time. ReadRenleniaObject turns the NULL back into null or -1.
		/// </summary>
		private static readonly SQLiteParameter _emptyHash =
			new SQLiteParameter(PARAM_HASH, DBNull.Value);

		private static readonly SQLiteParameter _emptyMTime =
			new SQLiteParameter(PARAM_MTIME, DBNull.Value);

		private static readonly SQLiteParameter _emptyCTime =
			new SQLiteParameter(PARAM_CTIME, DBNull.Value);

		private static readonly SQLiteParameter _emptySize =
			new SQLiteParameter(PARAM_SIZE, DBNull.Value);

		private static readonly SQLiteParameter _emptySigPath =
			new SQLiteParameter(PARAM_SIG, DBNull.Value);

		private static readonly SQLiteParameter _emptySigCRC32 =
			new SQLiteParameter(PARAM_CRC32, DBNull.Value);

		private static readonly SQLiteParameter _emptyLocalExAttr =
			new SQLiteParameter(PARAM_LOCALEXATTR, DBNull.Value);

		private static readonly SQLiteParameter _emptyThumbnailId =
			new SQLiteParameter(PARAM_TBL_ID, DBNull.Value);

		#endregion

		#endregion

		#region Public Static Methods

		/// <summary>
		/// Returns true when sqlite_master has a table row with exactly this name. The name is
		/// bound as a parameter here, unlike the table names spliced into the other statements.
		/// </summary>
		public static bool IsTableExist(string tableName)
		{
			return RenleniaDb.Instance.ExecuteSQLReader(op => {
				op.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name=@name";
				op.Parameters.Add(new SQLiteParameter("@name", tableName));
				using (var r = op.ExecuteReader())
				{
					return r.Read();
				}
			}, true);
		}

		/// <summary>
		/// Builds, but does not run, the operation that creates a sandbox's object table and its
		/// two indexes. The unique index on (dir_path, file_name) makes the REPLACE in InsertSql
		/// overwrite an existing row for the same path instead of adding a second one. The other
		/// index covers lookups by directory and image flag. Every statement uses IF NOT EXISTS, so
		/// running it against an existing table changes nothing. The debug message is written when
		/// the operation is built, not when it runs.
		/// </summary>
		public static SQLOperator.SqlOperation<object> CreateObjectTableOp(string tableName)
		{
			if (logger.IsDebugEnabled) {
				logger.Debug("CreateObjectTable: " + tableName);
			}
			
			return (c) => {
				c.CommandText = @$"
                    CREATE TABLE IF NOT EXISTS {tableName}
                        ({RenleniaObject.COLUMN_DEFINITION})";
				c.ExecuteNonQuery();

				c.CommandText = @$"
                    CREATE UNIQUE INDEX IF NOT EXISTS
                        {tableName}_{FIELD_DIR_PATH}_{FIELD_FILE_NAME}
                    ON {tableName}({FIELD_DIR_PATH}, {FIELD_FILE_NAME})";
				var r1 = c.ExecuteNonQuery();

				c.CommandText = @$"
                    CREATE INDEX IF NOT EXISTS
                        {tableName}_{FIELD_DIR_PATH}_{FIELD_IMAGE}
                    ON {tableName}({FIELD_DIR_PATH}, {FIELD_IMAGE})";
				var r2 = c.ExecuteNonQuery();

				return null;
			};
		}

		/// <summary>
		/// Exact lookup of one row by the parent path and the name together, the same pair the
		/// unique index covers.
		/// </summary>
		private static string SQL_SELECT_PATH_PATTERN(string tableName)
		{
			return @$"
                SELECT
                    {OBJECT_FIELDS}
                FROM
                    {tableName}
                WHERE
                    {FIELD_DIR_PATH} = {PARAM_DIR_PATH} AND
                    {FIELD_FILE_NAME} = {PARAM_FILE_NAME}";
		}

		/// <summary>
		/// REPLACE deletes any row that clashes on the unique (dir_path, file_name) index and then
		/// inserts, so one statement serves both insert and update.
		/// </summary>
		private static string SQL_REPLACE_RENLENIA_OBJECT(string tableName)
		{
			return @$"
                REPLACE INTO {tableName}
                   ({OBJECT_FIELDS})
                VALUES
                    ({PARAM_DIR_PATH}, {PARAM_FILE_NAME}, {PARAM_VERSION}, {PARAM_DIR},
                    {PARAM_HASH}, {PARAM_MTIME}, {PARAM_CTIME}, {PARAM_SIZE},
                    {PARAM_SIG}, {PARAM_CRC32}, {PARAM_LOCALEXATTR},
                    {PARAM_USE_CACHE_SPACE}, {PARAM_IMAGE}, {PARAM_TBL_ID})";
		}

		/// <summary>
		/// Selects only files that use cache space, since dir = 0 excludes directories. The
		/// smallest sizes come first, and rows with a NULL size sort before them because SQLite
		/// orders NULL lowest when ascending.
		/// </summary>
		private static string SQL_CACHED_FILES_SORT_BY_SIZE(string tableName)
		{
			return @$"
                SELECT
                    {OBJECT_FIELDS}
                FROM
                    {tableName}
                WHERE
                    {FIELD_USE_CACHE_SPACE} = 1 AND
                    {FIELD_DIR} = 0
                ORDER BY
                    {FIELD_SIZE} ASC";
		}

		/// <summary>
		/// Builds one paged query over several sandbox tables. Each sandbox contributes a SELECT
		/// that prefixes its rows with its ID as sandboxId, and these SELECTs are joined by UNION
		/// ALL. The last sandbox is appended after the loop, so no trailing UNION ALL is left; for
		/// example, three sandboxes give two loop passes ending in UNION ALL, then the third
		/// SELECT. The list must hold at least one sandbox. The IDs, limit and offset are written
		/// into the text as numbers.
		/// </summary>
		private static string SQL_CACHED_FILES_SORT_BY_SIZE(List<NSSandbox> sandboxes, int maxReadNum, long offset)
		{
            var sb = new StringBuilder();
            sb.Append(@$"
                        SELECT
                            {RenleniaObject.FIELDS_WITH_SANDBOX_ID}
                        FROM (");
            for (var i = 0; i < sandboxes.Count - 1; i++)
            {
                var sandbox = sandboxes[i];
                var tableName = NSSandboxDAO.GetObjectTableName(sandbox);
                sb.Append(string.Format(@"
                            SELECT {0} as sandboxId , {1} FROM {2}
                            WHERE {3} = 1 AND {4} = 0",
                    sandbox.ID, OBJECT_FIELDS, tableName, FIELD_USE_CACHE_SPACE, FIELD_DIR));
                sb.Append(@"
                            UNION ALL");
            }
            var lastSandbox = sandboxes[sandboxes.Count - 1];
            var tName = NSSandboxDAO.GetObjectTableName(lastSandbox);
            sb.Append(string.Format(@"
                            SELECT {0} as sandboxId , {1} FROM {2}
                            WHERE {3} = 1 AND {4} = 0",
                lastSandbox.ID, OBJECT_FIELDS, tName, FIELD_USE_CACHE_SPACE, FIELD_DIR));
            // The ORDER BY and LIMIT/OFFSET apply to the combined rows, so paging runs by size
            // across all sandboxes. For example, LIMIT 50 OFFSET 100 returns the 101st to 150th
            // smallest cached files over all the given tables.
            sb.Append(string.Format(@"
                        ) ORDER BY {0} ASC
                        LIMIT {1} OFFSET {2}", FIELD_SIZE, maxReadNum, offset));
            return sb.ToString();
		}

		/// <summary>
		/// Removes at most one row, since the (dir_path, file_name) pair is unique.
		/// </summary>
		private static string SQL_DELETE_RENLENIA_OBJECT(string tableName)
		{
			return @$"
                DELETE FROM
                    {tableName}
                WHERE
                    {FIELD_DIR_PATH} = {PARAM_DIR_PATH} AND {FIELD_FILE_NAME} = {PARAM_FILE_NAME}";
		}

		/// <summary>
		/// Matches a directory's direct children by an equal dir_path, and every deeper descendant
		/// by comparing the leading characters of dir_path with the prefix. GetSubObjectsSql sets
		/// that prefix to the path plus the separator. Using substr and length instead of LIKE
		/// means wildcard characters in paths need no escaping.
		/// </summary>
		private static string SQL_SELECT_SUB_RENLENIA_OBJECTS(string tableName)
		{
			return @$"
                SELECT
                    {OBJECT_FIELDS}
                FROM
                    {tableName}
                WHERE
                    {FIELD_DIR_PATH} = {PARAM_DIR_PATH} OR
                    substr({FIELD_DIR_PATH}, 1, length({PARAM_DIR_PATH_PREFIX})) = {PARAM_DIR_PATH_PREFIX}";
		}

		/// <summary>
		/// Paged form of the descendant query. Ordering by dir_path and then by file_name without
		/// case gives a fixed row order, so successive offsets walk the results without skipping or
		/// repeating rows while the table is unchanged. For example, limit 100 and offset 200
		/// return rows 201 to 300 of that order.
		/// </summary>
		private static string SQL_SELECT_SUB_RENLENIA_OBJECTS(string tableName, int limit, long offset)
		{
			return string.Format(@"
                SELECT
                    {0}
                FROM
                    {1}
                WHERE
                    {2} = {3} OR
                    substr({4}, 1, length({5})) = {5}
                ORDER BY
                     {7} ASC, {8} COLLATE NOCASE ASC
                LIMIT {9} OFFSET {10}",
				OBJECT_FIELDS, tableName, FIELD_DIR_PATH, PARAM_DIR_PATH, FIELD_DIR_PATH, PARAM_DIR_PATH_PREFIX,
				PARAM_PATH_PATTERN, FIELD_DIR_PATH, FIELD_FILE_NAME, limit, offset);
		}

		/// <summary>
		/// Uses the same descendant filter, but selects the lighter column set that
		/// ReadRenleniaObjectLiteList reads.
		/// </summary>
		private static string SQL_SELECT_SUB_NS_OBJECT_LITE(string tableName)
		{
			return @$"
                SELECT
                    {OBJECT_LITE_FIELDS}
                FROM
                    {tableName}
                WHERE
                    {FIELD_DIR_PATH} = {PARAM_DIR_PATH} OR
                    substr({FIELD_DIR_PATH}, 1, length({PARAM_DIR_PATH_PREFIX})) = {PARAM_DIR_PATH_PREFIX}";
		}

		/// <summary>
		/// Finds files, never directories, that match both the given hash and the given size, so an
		/// equal hash alone is not enough.
		/// </summary>
		private static string SQL_SELECT_RENLENIA_OBJECT_BY_HASH(string tableName)
		{
			return @$"
                SELECT
                    {OBJECT_FIELDS}
                FROM
                    {tableName}
                WHERE
                    {FIELD_HASH} = {PARAM_HASH} AND
                    {FIELD_SIZE} = {PARAM_SIZE} AND
                    {FIELD_DIR} = 0 ";
		}

		private static string SQL_SEARCH_OBJECT(string tableName, int count, int length)
		{
			StringBuilder sb = new StringBuilder();

            sb.Append($"SELECT {FIELD_DIR_PATH}, {FIELD_FILE_NAME}, {FIELD_DIR}, COALESCE({FIELD_MTIME}, {FIELD_CTIME}) FROM " + tableName
                + $" WHERE {FIELD_FILE_NAME} LIKE {PARAM_FILE_NAME}" + 0.ToString() + " ESCAPE '/'");

            for (int i = 1; i < length; i++)
            {
                sb.Append($" OR {FIELD_FILE_NAME} LIKE {PARAM_FILE_NAME}" + i.ToString() + " ESCAPE '/'");
            }

            sb.AppendFormat(" LIMIT {0}", count);

            return sb.ToString();
        }
		#endregion

		#region Serialize/Deserialize

		/// <summary>
		/// Reads every row and closes the reader before returning. Callers such as
		/// deleteObjectsInDir can therefore run further statements on the same command while
		/// walking the list.
		/// </summary>
		private static List<RenleniaObject> ReadRenleniaObjectList(NSSandbox sandbox, SQLiteCommand c)
		{
			var result = new List<RenleniaObject>();
			using (var r = c.ExecuteReader())
			{
				while (r.Read())
				{
					result.Add(ReadRenleniaObject(sandbox, r));
				}
			}
			return result;
		}

		/// <summary>
		/// Rows whose sandboxId matches none of the given sandboxes are dropped instead of being
		/// added as null.
		/// </summary>
		private static List<RenleniaObject> ReadRenleniaObjectList(List<NSSandbox> sandboxes, SQLiteCommand c)
        {
            var result = new List<RenleniaObject>();
            using (var r = c.ExecuteReader())
            {
                while (r.Read())
                {
                    var nsObj = ReadRenleniaObject(sandboxes, r);
                    if (nsObj != null)
                    {
                        result.Add(nsObj);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one row by ordinal. NULL numbers become -1 and NULL strings become null, mirroring
        /// InsertSql, which writes NULL for a negative number or a null string; NULL flags read as
        /// false. Directories are built without times, size or hash, so those columns matter only
        /// for files. A non-null localexattr is parsed from JSON.
        /// </summary>
        private static RenleniaObject ReadRenleniaObject(NSSandbox sandbox, SQLiteDataReader r)
		{
			var dirPath = r.GetString(0);
			var filename = r.GetString(1);
			var nsPath = RenleniaPath.FromRenleniaPath(sandbox, dirPath, filename);
			var version = r.GetInt64(2);
			var isDir = !r.IsDBNull(3) && r.GetBoolean(3);
			var hash = r.IsDBNull(4) ? null : r.GetString(4);
			var mTime = r.IsDBNull(5) ? -1 : r.GetInt64(5);
			var cTime = r.IsDBNull(6) ? -1 : r.GetInt64(6);
			var size = r.IsDBNull(7) ? -1 : r.GetInt64(7);
			var sigPath = r.IsDBNull(8) ? null : r.GetString(8);
			var sigCrc32 = r.IsDBNull(9) ? -1 : r.GetInt64(9);
			var localExAttr = r.IsDBNull(10) ? null : JsonUtils.DeserializeObject<LocalNSExAttribute>(r.GetString(10));
			var useCacheSpace = !r.IsDBNull(11) && r.GetBoolean(11);
			var isImage = !r.IsDBNull(12) && r.GetBoolean(12);
			var tblId = r.IsDBNull(13) ? null : r.GetString(13);
			var nsObjBuilder = isDir ? RenleniaObject.Builder.DirectoryBuilder(nsPath, version) :
										RenleniaObject.Builder.FileBuilder(nsPath, mTime, cTime, size, version, hash);
			nsObjBuilder.LocalExAttr(localExAttr)
                .SigFileCRC32(sigCrc32)
                .SigFilePath(sigPath)
                .UseCacheSpace(useCacheSpace)
                .IsImage(isImage)
                .ThumbnailId(tblId);
			return nsObjBuilder.Build();
		}

		/// <summary>
		/// Works like the single-sandbox reader, but every ordinal is one higher because column 0
		/// holds the sandboxId added by the UNION query. SingleOrDefault throws if two sandboxes in
		/// the list share that ID. When no sandbox matches it returns null, and the row is skipped.
		/// </summary>
		private static RenleniaObject ReadRenleniaObject(List<NSSandbox>sandboxes, SQLiteDataReader r)
        {
			long sandboxId = r.IsDBNull(0) ? -1 : r.GetInt64(0);
			NSSandbox sandbox = sandboxes.SingleOrDefault(ns => ns.ID == sandboxId);
			if (sandbox == null)
            {
				return null;
            }
			var dirPath = r.GetString(1);
			var filename = r.GetString(2);
			var nsPath = RenleniaPath.FromRenleniaPath(sandbox, dirPath, filename);
			var version = r.GetInt64(3);
			var isDir = !r.IsDBNull(4) && r.GetBoolean(4);
			var hash = r.IsDBNull(5) ? null : r.GetString(5);
			var mTime = r.IsDBNull(6) ? -1 : r.GetInt64(6);
			var cTime = r.IsDBNull(7) ? -1 : r.GetInt64(7);
			var size = r.IsDBNull(8) ? -1 : r.GetInt64(8);
			var sigPath = r.IsDBNull(9) ? null : r.GetString(9);
			var sigCrc32 = r.IsDBNull(10) ? -1 : r.GetInt64(10);
			var localExAttr = r.IsDBNull(11) ? null : JsonUtils.DeserializeObject<LocalNSExAttribute>(r.GetString(11));
			var useCacheSpace = !r.IsDBNull(12) && r.GetBoolean(12);
			var isImage = !r.IsDBNull(13) && r.GetBoolean(13);
			var tblId = r.IsDBNull(14) ? null : r.GetString(14);
			var nsObjBuilder = isDir ? RenleniaObject.Builder.DirectoryBuilder(nsPath, version) :
										RenleniaObject.Builder.FileBuilder(nsPath, mTime, cTime, size, version, hash);
			nsObjBuilder.LocalExAttr(localExAttr)
				.SigFileCRC32(sigCrc32)
				.SigFilePath(sigPath)
				.UseCacheSpace(useCacheSpace)
				.IsImage(isImage)
				.ThumbnailId(tblId);
			return nsObjBuilder.Build();
		}

		/// <summary>
		/// When local attributes are stored, their ServerSize replaces the size column. For
		/// example, a row with size 10 and attributes whose ServerSize is 12 yields 12. A row
		/// without attributes keeps 10, or -1 if its size is NULL.
		/// </summary>
		private static List<NsObjectLite> ReadRenleniaObjectLiteList(SQLiteCommand c)
		{
			var result = new List<NsObjectLite>();
			using (var r = c.ExecuteReader())
			{
				while (r.Read())
				{
                    var dirPath = r.GetString(0);
                    var filename = r.GetString(1);
                    var isDir = r.IsDBNull(2) ? false : r.GetBoolean(2);
                    var mTime = r.IsDBNull(3) ? -1 : r.GetInt64(3);
					var size = r.IsDBNull(4) ? -1 : r.GetInt64(4);
					var localExAttr = r.IsDBNull(5) ? null : JsonUtils.DeserializeObject<LocalNSExAttribute>(r.GetString(5));
					if (localExAttr != null)
					{
						size = localExAttr.ServerSize;
					}
					var nsObjectLite = new NsObjectLite(dirPath, filename, isDir, mTime, size);
                    result.Add(nsObjectLite);
                }
            }
			return result;
		}
        #endregion

        #region Insert, Update, Delete

        /// <summary>
        /// Builds the REPLACE for one object. The root is rejected when the operation is built,
        /// because it has no parent to store as dir_path. The row key is the parent path as text
        /// plus the last name, booleans are stored as 1 or 0, and each null or negative value binds
        /// one of the shared NULL parameters. For example, an object with ModifiedTime -1 and Size
        /// 2048 stores a NULL mtime and a size of 2048.
        /// </summary>
        private static SQLOperator.SqlOperation<object> InsertSql(RenleniaObject renleniaObject)
        {
            if (logger.IsDebugEnabled) {
                logger.Debug("Insert: " + renleniaObject);
            }

            string tableName = NSSandboxDAO.GetObjectTableName(renleniaObject.NsPath.Sandbox);
            SyvoNor.Utils.Preconditions.CheckArgument(!renleniaObject.NsPath.IsRoot, "Root can not be inserted");

            return c => {
                c.CommandText = SQL_REPLACE_RENLENIA_OBJECT(tableName);
                c.Parameters.AddWithValue(PARAM_DIR_PATH, renleniaObject.NsPath.GetParent().ToRenleniaPath());
                c.Parameters.AddWithValue(PARAM_FILE_NAME, renleniaObject.NsPath.GetName());
                c.Parameters.AddWithValue(PARAM_VERSION, renleniaObject.Version);
                c.Parameters.AddWithValue(PARAM_DIR, renleniaObject.Dir ? 1 : 0);
                c.Parameters.Add(renleniaObject.SHA256HashBase64 == null ? _emptyHash
                    : new SQLiteParameter(PARAM_HASH, renleniaObject.SHA256HashBase64));
                c.Parameters.Add(renleniaObject.ModifiedTime < 0L ? _emptyMTime
                    : new SQLiteParameter(PARAM_MTIME, renleniaObject.ModifiedTime));
                c.Parameters.Add(renleniaObject.CreateTime < 0L ? _emptyCTime
                    : new SQLiteParameter(PARAM_CTIME, renleniaObject.CreateTime));
                c.Parameters.Add(renleniaObject.Size < 0L ? _emptySize
                    : new SQLiteParameter(PARAM_SIZE, renleniaObject.Size));
                var sigPath = renleniaObject.SigFileRelativePath;
                c.Parameters.Add(sigPath == null ? _emptySigPath :
                    new SQLiteParameter(PARAM_SIG, sigPath));
                c.Parameters.Add(renleniaObject.SigFileCRC32 < 0L ? _emptySigCRC32
                    : new SQLiteParameter(PARAM_CRC32, renleniaObject.SigFileCRC32));
                c.Parameters.Add(renleniaObject.LocalExAttr == null ? _emptyLocalExAttr
                    : new SQLiteParameter(PARAM_LOCALEXATTR, renleniaObject.LocalExAttr.ToJson()));
                c.Parameters.AddWithValue(PARAM_USE_CACHE_SPACE, renleniaObject.UseCacheSpace ? 1 : 0);
                c.Parameters.AddWithValue(PARAM_IMAGE, renleniaObject.IsImage ? 1 : 0);
                c.Parameters.Add(renleniaObject.ThumbnailId == null ? _emptyThumbnailId
                    : new SQLiteParameter(PARAM_TBL_ID, renleniaObject.ThumbnailId));

                c.ExecuteNonQuery();
                return null;
            };
        }

        /// <summary>
        /// Runs the REPLACE as its own operation, so an existing row for the same path is
        /// overwritten.
        /// </summary>
        public static void Insert(RenleniaObject renleniaObject)
        {
            var t = RenleniaDb.Instance.ExecuteSQLNonQuery(InsertSql(renleniaObject), false);
        }

        /// <summary>
        /// Deletes the old path's row and inserts the new object within one operation on one
        /// command. The delete goes first so that when both objects have the same path the new row
        /// remains; in the reverse order it would be removed. The root checks of DeleteSql and
        /// InsertSql fire only when the operation runs, because both are called inside the lambda.
        /// </summary>
        public static void Replace(RenleniaObject oldObject, RenleniaObject newObject)
        {
            var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c => {
                DeleteSql(oldObject)(c);
                InsertSql(newObject)(c);
                return null;
            }, false);
        }

        #endregion

        #region CachedRenleniaObject

        /// <summary>
        /// Returns the cached files of one sandbox, smallest first, without paging.
        /// </summary>
        public static List<RenleniaObject> GetCachedObjectsOrderBySize(NSSandbox sandbox)
        {
            return RenleniaDb.Instance.ExecuteSQLReader(GetCachedObjectsOrderBySizeSql(sandbox), false);
        }

        /// <summary>
        /// Returns one page of size-ordered cached files across several sandboxes. Each returned
        /// object is built for the sandbox named in its row.
        /// </summary>
        public static List<RenleniaObject> GetCachedObjectsOrderBySize(List<NSSandbox> sandboxList, int maxReadNum, long offset)
        {
            return RenleniaDb.Instance.ExecuteSQLReader(GetCachedObjectsOrderBySizeSql(sandboxList, maxReadNum, offset), false);
        }

        /// <summary>
        /// The sandbox is checked for null when the operation is built, and its table name is
        /// resolved when the operation runs.
        /// </summary>
        private static SQLOperator.SqlOperation<List<RenleniaObject>> GetCachedObjectsOrderBySizeSql(NSSandbox sandbox)
        {
            NSSandbox onlySandbox = Preconditions.CheckNotNull(sandbox);

            return c =>
            {
                string tableName = NSSandboxDAO.GetObjectTableName(sandbox);
                c.CommandText = SQL_CACHED_FILES_SORT_BY_SIZE(tableName);
                return ReadRenleniaObjectList(sandbox, c);
            };
        }

        /// <summary>
        /// Rejects a null or empty list, a page size that is not positive and a negative offset
        /// before any SQL is built. The query builder reads sandboxes[Count - 1], so it needs at
        /// least one sandbox.
        /// </summary>
        private static SQLOperator.SqlOperation<List<RenleniaObject>> GetCachedObjectsOrderBySizeSql(List<NSSandbox> sandboxes, int maxReadNum, long offset)
        {
            List<NSSandbox> allSandboxes = Preconditions.CheckNotNull(sandboxes);
            Preconditions.CheckArgument(sandboxes.Count > 0);
            Preconditions.CheckArgument(maxReadNum > 0);
            Preconditions.CheckArgument(offset >= 0);

            return c =>
            {
                c.CommandText = SQL_CACHED_FILES_SORT_BY_SIZE(sandboxes, maxReadNum, offset);
                return ReadRenleniaObjectList(sandboxes, c);
            };
        }

        #endregion

        #region GetRenleniaObject

        /// <summary>
        /// Looks up a single object by parent path and name, and returns null when no row matches.
        /// The root is refused up front because InsertSql never writes a row for it.
        /// </summary>
        private static SQLOperator.SqlOperation<RenleniaObject> GetObjectSql(RenleniaPath path)
        {
            var nsPath = path;
            Preconditions.CheckArgument(!path.IsRoot, "Root can not be queried on database.");

            return c => {
                var onlySandbox = nsPath.Sandbox;
                string tableName = NSSandboxDAO.GetObjectTableName(onlySandbox);
                c.CommandText = SQL_SELECT_PATH_PATTERN(tableName);
                c.Parameters.AddWithValue(PARAM_DIR_PATH, nsPath.GetParent().ToRenleniaPath());
                c.Parameters.AddWithValue(PARAM_FILE_NAME, nsPath.GetName());
                using (var r = c.ExecuteReader())
                {
                    if (r.Read())
                    {
                        return ReadRenleniaObject(onlySandbox, r);
                    }
                    return null;
                }
            };
        }

        /// <summary>
        /// One hit from FindObject: the path rebuilt from the row, the directory flag, and Time.
        /// Time is 0 for directories, and otherwise the modify time, or the create time when the
        /// modify time is NULL.
        /// </summary>
        public struct SearchResult
        {
            public RenleniaPath NsPath;
            public bool IsDir;
            public long Time;
        }

        /// <summary>
        /// Runs the multi-term name search on one sandbox's table. Each term is escaped so that the
        /// separator, % and _ inside it match literally, and then wrapped in % so it matches
        /// anywhere in the name. With the separator shown as S, the term 50%_a becomes %50S%S_a%.
        /// </summary>
        private static SQLOperator.SqlOperation<List<SearchResult>> SearchObjectSql(NSSandbox sandbox, string[] queries, int count)
        {
            Preconditions.CheckArgument(sandbox != null, "sandbox is null.");
            Preconditions.CheckArgument(queries.Length != 0, "Queries is Empty.");

            return c =>
            {
                var results = new List<SearchResult>();

                var tablename = NSSandboxDAO.GetObjectTableName(sandbox);
                c.CommandText = SQL_SEARCH_OBJECT(tablename, count, queries.Length);

                c.Parameters.AddWithValue(PARAM_PATH_PATTERN, "%");

                for (int i = 0; i < queries.Length; i++)
                {
                    var query = queries[i];
                    // The separator is doubled first. Doubling it after the other two replacements
                    // would also double the escape characters they had just inserted.
                    query = query.Replace($"{Path.DIR_SEP}", $"{Path.DIR_SEP}{Path.DIR_SEP}")
                                            .Replace("%", $"{Path.DIR_SEP}%")
                                            .Replace("_", $"{Path.DIR_SEP}_");

                    c.Parameters.AddWithValue(PARAM_FILE_NAME + i.ToString(), $"%{query}%");
                }

                using (var r = c.ExecuteReader())
                {
                    while (r.Read())
                    {
                        var dirPath = r.GetString(0);
                        var filename = r.GetString(1);
                        // Column 2 is read directly as a boolean. Column 3 is read only for files,
                        // since directories report Time 0.
                        var isDir = r.GetBoolean(2);
                        var time = isDir ? 0 : r.GetInt64(3);

                        var result = new SearchResult
                        {
                            NsPath = RenleniaPath.FromRenleniaPath(sandbox, dirPath, filename),
                            IsDir = isDir,
                            Time = time
                        };

                        results.Add(result);
                    }
                }
                return results;
            };
        }

        /// <summary>
        /// Logs at debug level, then runs the single-row lookup. Returns null for a path with no
        /// stored row.
        /// </summary>
        public static RenleniaObject GetObject(RenleniaPath path)
        {
            if (logger.IsDebugEnabled) {
                logger.Debug("GetObject: " + path);
            }

            return RenleniaDb.Instance.ExecuteSQLReader(GetObjectSql(path), true);
        }

        #endregion

        #region GetSubRenleniaObjects
        /// <summary>
        /// Lists every stored object below path, at any depth, in no particular order. The path's
        /// own row is not included, because its dir_path is its parent rather than path itself.
        /// </summary>
        private static SQLOperator.SqlOperation<List<RenleniaObject>> GetSubObjectsSql(RenleniaPath path)
        {
            return c =>
            {
                var sandbox = path.Sandbox;
                string tableName = NSSandboxDAO.GetObjectTableName(sandbox);
                c.CommandText = SQL_SELECT_SUB_RENLENIA_OBJECTS(tableName);
                var rootPath = path.ToRenleniaPath();
                var rootPathPrefix = rootPath;
                if (!path.IsRoot)
                {
                    // The separator is appended to the prefix so that a sibling whose name only
                    // begins the same way is excluded. Example: "docs" matches "docs" + separator
                    // + "x" but not "docs2". For the root the prefix is the root string alone,
                    // which matches every row.
                    rootPathPrefix += Path.DIR_SEP;
                }
                c.Parameters.AddWithValue(PARAM_DIR_PATH, rootPath);
                c.Parameters.AddWithValue(PARAM_DIR_PATH_PREFIX, rootPathPrefix);
                c.Parameters.AddWithValue(PARAM_PATH_PATTERN, "%");
                return ReadRenleniaObjectList(sandbox, c);
            };
        }

        /// <summary>
        /// Uses the same filter as GetSubObjectsSql, but the statement's ORDER BY and LIMIT/OFFSET
        /// make it return a single page.
        /// </summary>
        private static SQLOperator.SqlOperation<List<RenleniaObject>> GetSubObjectsSql(RenleniaPath path, int limit, long offset)
        {
            return c =>
            {
                var sandbox = path.Sandbox;
                string tableName = NSSandboxDAO.GetObjectTableName(sandbox);
                c.CommandText = SQL_SELECT_SUB_RENLENIA_OBJECTS(tableName, limit, offset);
                var rootPath = path.ToRenleniaPath();
                var rootPathPrefix = rootPath;
                if (!path.IsRoot)
                {
                    rootPathPrefix += Path.DIR_SEP;
                }
                c.Parameters.AddWithValue(PARAM_DIR_PATH, rootPath);
                c.Parameters.AddWithValue(PARAM_DIR_PATH_PREFIX, rootPathPrefix);
                c.Parameters.AddWithValue(PARAM_PATH_PATTERN, "%");
                return ReadRenleniaObjectList(sandbox, c);
            };
        }

        /// <summary>
        /// Uses the same descendant filter, but returns NsObjectLite values, which are built
        /// without a sandbox.
        /// </summary>
        private static SQLOperator.SqlOperation<List<NsObjectLite>> GetMiniSubObjectsSql(RenleniaPath path)
		{
			return c => {
				var sandbox = path.Sandbox;
                string tableName = NSSandboxDAO.GetObjectTableName(sandbox);
                c.CommandText = SQL_SELECT_SUB_NS_OBJECT_LITE(tableName);
				var rootPath = path.ToRenleniaPath();
				var rootPathPrefix = rootPath;
				if (!path.IsRoot)
				{
					rootPathPrefix += Path.DIR_SEP;
				}
				c.Parameters.AddWithValue(PARAM_DIR_PATH, rootPath);
				c.Parameters.AddWithValue(PARAM_DIR_PATH_PREFIX, rootPathPrefix);
                c.Parameters.AddWithValue(PARAM_PATH_PATTERN, "%");
                return ReadRenleniaObjectLiteList(c);
			};
		}

		/// <summary>
		/// Returns all descendants of rootPath as full objects. For the root this is every row in
		/// the sandbox's table.
		/// </summary>
		public static List<RenleniaObject> GetSubRenleniaObjects(RenleniaPath rootPath)
		{
			if (logger.IsDebugEnabled) {
				logger.Debug("GetSubRenleniaObjects: " + rootPath);
			}

			return RenleniaDb.Instance.ExecuteSQLReader(GetSubObjectsSql(rootPath), true);
		}

		/// <summary>
		/// Returns one page of descendants ordered by dir_path and then by file_name without case.
		/// The limit and offset are written into the SQL text.
		/// </summary>
		public static List<RenleniaObject> GetSubRenleniaObjects(RenleniaPath rootPath, int limit, long offset)
        {
            if (logger.IsDebugEnabled)
            {
                logger.Debug($"GetSubRenleniaObjects: {rootPath}, {limit}, {offset}");
            }
            return RenleniaDb.Instance.ExecuteSQLReader(GetSubObjectsSql(rootPath, limit, offset), false);
        }

		/// <summary>
		/// Returns descendants as NsObjectLite values, whose size comes from the server size when
		/// local attributes are stored.
		/// </summary>
		public static List<NsObjectLite> GetMiniSubRenleniaObjects(RenleniaPath rootPath)
		{
			if (logger.IsDebugEnabled) {
				logger.Debug("GetSubRenleniaObjects: " + rootPath);
			}

			return RenleniaDb.Instance.ExecuteSQLReader(GetMiniSubObjectsSql(rootPath), true);
		}

		/// <summary>
		/// Returns the files in the sandbox that have the same hash and size, excluding
		/// directories. The list is empty when none match.
		/// </summary>
		public static List<RenleniaObject> GetSameRenleniaObjects(NSSandbox sandbox,string sha256HashBase64,long size)
		{
			if (logger.IsDebugEnabled)
			{
				logger.Debug("GetSameRenleniaObjects: " + sha256HashBase64);
			}

			return RenleniaDb.Instance.ExecuteSQLReader(c => {
				var tableName = NSSandboxDAO.GetObjectTableName(sandbox);
				c.CommandText = SQL_SELECT_RENLENIA_OBJECT_BY_HASH(tableName);
				c.Parameters.AddWithValue(PARAM_HASH, sha256HashBase64);
				c.Parameters.AddWithValue(PARAM_SIZE, size );
				return ReadRenleniaObjectList(sandbox, c);
			}, true);
		}
		#endregion
		#region deletNsObj

		/// <summary>
		/// Checks that the object is not null and not the root when the operation is built, then
		/// deletes by its path.
		/// </summary>
		private static SQLOperator.SqlOperation<object> DeleteSql(RenleniaObject renleniaObject)
		{
			var path = SyvoNor.Utils.Preconditions.CheckNotNull(renleniaObject, "RenleniaObject can not be null");
			SyvoNor.Utils.Preconditions.CheckArgument(!renleniaObject.NsPath.IsRoot, "Root can not be deleted");
			return DeleteSql(renleniaObject.NsPath);
		}

		/// <summary>
		/// Deletes the row for nsPath by parent path and name. Deleting a path that has no row
		/// changes nothing, and descendants are not touched.
		/// </summary>
		private static SQLOperator.SqlOperation<object> DeleteSql(RenleniaPath nsPath)
		{
            var path = SyvoNor.Utils.Preconditions.CheckNotNull(nsPath, "path can not be null");
            SyvoNor.Utils.Preconditions.CheckArgument(!nsPath.IsRoot, "Root can not be deleted");

            return c => {
                var onlySandbox = path.Sandbox;
                var tablename = NSSandboxDAO.GetObjectTableName(onlySandbox);
                c.CommandText = SQL_DELETE_RENLENIA_OBJECT(tablename);

                c.Parameters.AddWithValue(PARAM_DIR_PATH, path.GetParent().ToRenleniaPath());
                c.Parameters.AddWithValue(PARAM_FILE_NAME, path.GetName());

                c.ExecuteNonQuery();
                return null;
            };
		}

		/// <summary>
		/// Deletes one object's row in its own operation.
		/// </summary>
		public static void Delete(RenleniaObject renleniaObject)
		{
			if (logger.IsDebugEnabled) {
				logger.Debug("Delete: " + renleniaObject);
			}

			var t = RenleniaDb.Instance.ExecuteSQLNonQuery(DeleteSql(renleniaObject), false);

		}

		/// <summary>
		/// Same as the object form, but needs only the path.
		/// </summary>
		public static void Delete(RenleniaPath nsPath)
		{
			if (logger.IsDebugEnabled) {
				logger.Debug($"Delete {nsPath}");
			}

			RenleniaDb.Instance.ExecuteSQLNonQuery(DeleteSql(nsPath), false);
		}

		#region delete Recursively

		/// <summary>
		/// Called once per candidate with the object's path and its directory flag. Returning false
		/// keeps that row.
		/// </summary>
		public delegate Boolean CanDelete(RenleniaPath path, bool isDir);
		/// <summary>
		/// Deletes the rows below dirPath that canDelete approves, then the row of dirPath itself
		/// if it exists and is approved, all in one operation.
		/// </summary>
		public static void DeleteRecursively(RenleniaPath dirPath, CanDelete canDelete)
        {
			if (logger.IsDebugEnabled) {
				logger.Debug("Delete: " + dirPath);
			}

			RenleniaDb.Instance.ExecuteSQLNonQuery(deleteObjectsInDir(dirPath, canDelete), false);
		}

		/// <summary>
		/// Reads the whole descendant list first, then deletes the approved rows one by one on the
		/// same command. This works because the list is fully read and its reader closed before any
		/// delete runs. The directory's own row is handled last and is skipped for the root, which
		/// has no row. A directory kept by canDelete does not protect its children, since each
		/// descendant is decided on its own. For example, a callback that refuses directories
		/// removes every file below while every directory row stays.
		/// </summary>
		private static SQLOperator.SqlOperation<object> deleteObjectsInDir(RenleniaPath path, CanDelete canDeleteFunc)
		{
            var dirPath = path;
            var canDelete = canDeleteFunc;
            return c => {
                using (var e = GetSubObjectsSql(dirPath)(c).GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var nsObj = e.Current;
                        if (canDelete(nsObj.NsPath, nsObj.Dir))
                        {
                            var tbl = DeleteSql(nsObj)(c);
                        }
                    }
                }
                if (!dirPath.IsRoot)
                {
                    var nsObj = GetObjectSql(dirPath)(c);
                    if (nsObj != null)
                    {
                        if (canDelete(dirPath, nsObj.Dir))
                        {
                            var dirTbl = DeleteSql(nsObj)(c);
                        }
                    }
                }
                return null;
            };
		}
		#endregion
		#endregion

		/// <summary>
		/// Searches one sandbox for names that contain any of the terms, and returns at most count
		/// hits.
		/// </summary>
		public static List<SearchResult> FindObject(NSSandbox sandbox, string[] queries, int count)
		{
			return RenleniaDb.Instance.ExecuteSQLReader(SearchObjectSql(sandbox, queries, count), true);
		}

		#region Schema

		/// <summary>
		/// Reads the stored version, which defaults to 0 when none is saved, so a database without
		/// the property reports that it needs an upgrade. A version above LATEST_SCHEMA_VERSION
		/// fails the state check instead of returning false.
		/// </summary>
		public static bool ShouldUpgradeSchema()
		{
			int version = PropertyDAO.GetInt(RenleniaDb.Instance, Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 0);
			Preconditions.CheckState(version <= LATEST_SCHEMA_VERSION, $"Current Schema Version: {version}, " +
				$"is later than supported version {LATEST_SCHEMA_VERSION}, please upgrade the client.");
			return version < LATEST_SCHEMA_VERSION;
		}
        /// <summary>
        /// Moves the stored schema forward one step at a time. The branches are plain ifs in rising
        /// order and each sets version to its target, so one call runs every step from the stored
        /// version up to the latest; for example, a stored 12 runs 12 to 13, 13 to 14, 14 to 15 and
        /// 15 to 16. Versions below 4 cannot be migrated and raise FatalException. Each step runs
        /// as its own operation and saves its target version inside it, so the stored value follows
        /// the last step that completed.
        /// </summary>
        public static void UpgradeSchema()
        {
			int version = PropertyDAO.GetInt(RenleniaDb.Instance, Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 0);
            Preconditions.CheckState(version <= LATEST_SCHEMA_VERSION, $"Unexpected Schema Version {version}, lastest version is {LATEST_SCHEMA_VERSION}");
            if (version == LATEST_SCHEMA_VERSION)
            {
                return;
            }
            if (version < 4)
            {
                throw new FatalException("Database version is too old. Please remove all cache data and rerun this client.");
			}
            // Version 4 goes straight to 6 and skips the 5 to 6 step. Setting version to 6 lets
            // the 6 branch below run next.
            if (version == 4)
            {
                Version_4_UpgradeTo_6();
                version = 6;
            }
            if (version == 5)
            {
                Version_5_UpgradeTo_6();
                version = 6;
            }
            if (version == 6)
			{
				Version_6_UpgradeTo_7();
				version = 7;
			}
            if (version == 7)
            {
                Version_7_UpgradeTo_8();
                version = 8;
            }
            if (version == 8)
            {
                Version_8_UpgradeTo_9();
                version = 9;
            }
            if (version == 9)
            {
                Version_9_UpgradeTo_10();
                version = 10;
            }
            if (version == 10)
            {
                Version_10_UpgradeTo_11();
                version = 11;
            }
            if (version == 11)
			{
				Version_11_UpgradeTo_12();
				version = 12;
			}
			if (version == 12)
            {
                Version_12_UpgradeTo_13();
                version = 13;
            }
			if (version == 13)
            {
                Version_13_UpgradeTo_14();
                version = 14;
            }
			if (version == 14)
            {
                Version_14_UpgradeTo_15();
                version = 15;
            }
            if (version == 15)
            {
                Version_15_UpgradeTo_16();
                version = LATEST_SCHEMA_VERSION;
            }
		}

		/// <summary>
		/// Writes the latest version at once through PropertyDAO.Save, without running any upgrade
		/// step.
		/// </summary>
		internal static void SaveLatestSchemaVersion()
		{
			PropertyDAO.Save(RenleniaDb.Instance, Property.DB_PROPERTY_KEY, new Property(Property.SCHEMA_VERSION_KEY, LATEST_SCHEMA_VERSION.ToString()));
		}

		/// <summary>
		/// Returns the same write as an operation instead of running it, so a caller can run it
		/// together with other operations on one command.
		/// </summary>
		public static SQLOperator.SqlOperation<object> SaveLatestSchemaVersionOp()
		{
			return PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, new Property(Property.SCHEMA_VERSION_KEY, LATEST_SCHEMA_VERSION.ToString()));
		}

		/// <summary>
		/// Drops and recreates the unique (dir_path, file_name) index of every object table, then
		/// records version 6 in the same operation.
		/// </summary>
		private static void Version_5_UpgradeTo_6()
		{
			logger.Info("upgrade schema from version 5 to 6");
			var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				foreach (var sandbox in NSSandboxDAO.ReadAllSandboxesOp()(c))
				{
					var objTableName = NSSandboxDAO.GetObjectTableName(sandbox);
					c.CommandText = string.Format("DROP INDEX IF EXISTS {0}_dir_path_file_name", objTableName);
					var t1 = c.ExecuteNonQuery();

					c.CommandText = string.Format("CREATE UNIQUE INDEX IF NOT EXISTS {0} ON {1}({2}, {3})",
						objTableName + "_dir_path_file_name", objTableName, FIELD_DIR_PATH, FIELD_FILE_NAME);
					var t2 = c.ExecuteNonQuery();
				}
				var t3 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, new Property(Property.SCHEMA_VERSION_KEY, 6.ToString()))(c);
				return null;
			}, false);
		}

		/// <summary>
		/// Converts each object table from a single path column to the dir_path and file_name pair.
		/// The new columns are added, and each row's full path is split into the parent's path text
		/// and the last name. The table is then rebuilt: it is renamed to an _old copy, recreated
		/// with the current column definition and indexes, filled from the copy, and the copy is
		/// dropped.
		/// </summary>
		private static void Version_4_UpgradeTo_6()
		{
			logger.Info("upgrade schema from version 4 to 6");
			RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				foreach (var sandbox in NSSandboxDAO.ReadAllSandboxesOp()(c))
				{
					var objTableName = NSSandboxDAO.GetObjectTableName(sandbox);
					c.CommandText = string.Format(
						"ALTER TABLE {0} ADD COLUMN dir_path TEXT; ALTER TABLE {0} ADD COLUMN file_name TEXT", objTableName);
					var t1 = c.ExecuteNonQuery();

					var paths = new Dictionary<long, string>();
					// All paths are read into a dictionary and the reader is closed before any
					// update runs, because the same command is reused for the updates.
					c.CommandText = string.Format("SELECT rowid, path FROM {0}", objTableName);
					using (var r = c.ExecuteReader())
					{
						while (r.Read())
						{
							var rowId = r.GetInt64(0);
							var fullPath = r.GetString(1);
							paths.Add(rowId, fullPath);
						}
					}

					foreach (var pair in paths)
					{
						var nsPath = RenleniaPath.FromRenleniaPath(sandbox, pair.Value);
						var dirPath = nsPath.GetParent().ToRenleniaPath();
						var fileName = nsPath.GetName();
						c.CommandText = string.Format("UPDATE {0} SET {1} = {2}, {3} = {4} WHERE rowid = {5}",
							objTableName, FIELD_DIR_PATH, PARAM_DIR_PATH, FIELD_FILE_NAME, PARAM_FILE_NAME, pair.Key);
						c.Parameters.AddWithValue(PARAM_DIR_PATH, dirPath);
						c.Parameters.AddWithValue(PARAM_FILE_NAME, fileName);
						var t2 = c.ExecuteNonQuery();
					}

					c.CommandText = string.Format("ALTER TABLE {0} RENAME TO {0}_old", objTableName);
					var t3 = c.ExecuteNonQuery();
					// Creates the new table with the current definition. The copy below fills only
					// the eleven listed columns, so any other column of the new table keeps its
					// default.
					var t4 = CreateObjectTableOp(objTableName)(c);

					c.CommandText = string.Format(@"
                        INSERT INTO {0}
                            (dir_path, file_name, version, dir, hash, mtime, ctime, size, sig, sigcrc32, localexattr)
                        SELECT
                            dir_path, file_name, version, dir, hash, mtime, ctime, size, sig, sigcrc32, localexattr
                        FROM {0}_old", objTableName);
					c.ExecuteNonQuery();

					c.CommandText = string.Format("DROP TABLE {0}_old", objTableName);
					var t5 = c.ExecuteNonQuery();
				}
				var t6 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, new Property(Property.SCHEMA_VERSION_KEY, 6.ToString()))(c);
				return null;
			}, false);
		}

		/// <summary>
		/// Removes an obsolete property and records version 7. No tables change.
		/// </summary>
		private static void Version_6_UpgradeTo_7()
		{
			logger.Info("upgrade schema to version 7");
			var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				var t1 = PropertyDAO.DeleteOp(Property.DB_PROPERTY_KEY, Property.OBSOLETE_PROPERTY_KEY)(c);
				var t2 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 7)(c);
				return null;
			}, false);
		}

		/// <summary>
		/// For every sandbox, turns the stored permission number into a capability list on the
		/// sandbox root and saves it as JSON under SANDBOXINFO_JSON. A missing, non-numeric or
		/// undefined permission is logged and replaced by read and write.
		/// </summary>
		private static void Version_7_UpgradeTo_8()
		{
			logger.Info("upgrade schema to version 8");
			var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				foreach (var sandbox in NSSandboxDAO.ReadAllSandboxesOp()(c))
				{
					var configTableName = NSSandboxDAO.GetConfigTableName(sandbox);
					Property permProp = PropertyDAO.SelectOp(configTableName, Property.SANDBOX_PERMISSION_KEY)(c);
					RenleniaPath root = RenleniaPath.GetRoot(sandbox);
					var capsList = new List<CapsOnPathBean>();
					int perm;
					// The permission counts as valid only if it parses as an int and is a defined
					// SandboxPermission value. Any other value takes the read and write branch.
					if (permProp != null && int.TryParse(permProp.Value, out perm)
						&& Enum.IsDefined(typeof(SandboxACL.SandboxPermission), perm))
					{
						capsList.Add(new CapsOnPathBean(root, SandboxACL.ConvertPermToCaps(perm)));
					}
					else
					{
						logger.Warn("Invalid permission of sandbox " + sandbox + ", use read and write instead.");
						capsList.Add(new CapsOnPathBean(root, SandboxACL.Caps.Read | SandboxACL.Caps.Write));
					}
					var t1 = PropertyDAO.SaveOp(configTableName, new Property(Property.SANDBOXINFO_JSON, JsonUtils.SerializeObject(capsList)))(c);
				}
				var t2 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 8)(c);
				return null;
			}, false);
		}

		/// <summary>
		/// Checks that a non-empty token is stored under the database property key, then removes
		/// each sandbox's own token from its config table. If the state check fails, the upgrade
		/// stops.
		/// </summary>
		private static void Version_8_UpgradeTo_9()
		{
			logger.Info("upgrade schema to version 9");
			var tt = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				Preconditions.CheckState(!string.IsNullOrEmpty(PropertyDAO.SelectOp(Property.DB_PROPERTY_KEY, Property.TOKEN_KEY)(c).Value));
				foreach (var sandbox in NSSandboxDAO.ReadAllSandboxesOp()(c))
				{
					var t = PropertyDAO.DeleteOp(NSSandboxDAO.GetConfigTableName(sandbox), Property.SANDBOX_TOKEN_KEY)(c);
				}
				var t1 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 9)(c);
				return null;
			}, false);
		}

		/// <summary>
		/// Converts stored permissions to capabilities in two places. The first is the scope list
		/// under DB_SCOPE_KEY, including each sandbox's path permissions when present; the second
		/// is each sandbox's SANDBOXINFO_JSON list. A missing or empty scope value and a missing
		/// per-sandbox value are skipped.
		/// </summary>
		private static void Version_9_UpgradeTo_10()
		{
			logger.Info("upgrade schema to version 10");
			var tt = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				var scope_paths = PropertyDAO.SelectOp(Property.DB_PROPERTY_KEY, Property.DB_SCOPE_KEY)(c);
				if (scope_paths != null && !string.IsNullOrEmpty(scope_paths.Value))
				{
					var sandboxes = JsonUtils.DeserializeObject<List<SandboxInfo>>(scope_paths.Value);
					foreach (var sandbox in sandboxes)
					{
						sandbox.ConvertPermToCaps();
						if (!sandbox.IsPathPermsNull())
						{
							foreach (var p in sandbox.PathPerms)
							{
								p.ConvertPermToCaps();
							}
						}
					}
					PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.DB_SCOPE_KEY, JsonUtils.SerializeObject(sandboxes))(c);
				}

				var names = NSSandboxDAO.ReadAllSandboxesOp()(c).ConvertAll(ns =>
				{
					return NSSandboxDAO.GetConfigTableName(ns);
				});
				foreach (var configTableName in names)
				{
					scope_paths = PropertyDAO.SelectOp(configTableName, Property.SANDBOXINFO_JSON)(c);
					if (scope_paths != null)
					{
						var sandboxInfo = JsonUtils.DeserializeObject<List<CapsOnPathBean>>(scope_paths.Value);
						foreach (var pathPerm in sandboxInfo)
						{
							pathPerm.ConvertPermToCaps();
						}
						var t = PropertyDAO.SaveOp(configTableName, Property.SANDBOXINFO_JSON, JsonUtils.SerializeObject(sandboxInfo))(c);
					}
				}

				var t1 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 10)(c);
				return null;
			}, false);
		}

        /// <summary>
        /// Deletes the sandbox token key from every sandbox config table, then records version 11.
        /// </summary>
        private static void Version_10_UpgradeTo_11()
        {
            logger.Info("upgrade schema to version 11");
			var tt = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
			{
				var names = NSSandboxDAO.ReadAllSandboxesOp()(c).ConvertAll(ns =>
				{
					return NSSandboxDAO.GetConfigTableName(ns);
				});
				foreach (var configTableName in names)
				{
					var t = PropertyDAO.DeleteOp(configTableName, Property.SANDBOX_TOKEN_KEY)(c);
				}
				PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 11)(c);
				return null;
			}, false);
        }

        /// <summary>
        /// Adds use_cache_space, image and tblId to each object table that lacks them. Checking
        /// first makes the step harmless on a table that already has some of these columns.
        /// </summary>
        private static void Version_11_UpgradeTo_12()
        {
            logger.Info("upgrade schema to version 12");
            var tt = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
            {
                var names = NSSandboxDAO.ReadAllSandboxesOp()(c).ConvertAll(ns =>
                {
                    return NSSandboxDAO.GetObjectTableName(ns);
                });
                foreach (var objTableName in names)
                {
                    c.CommandText = "PRAGMA table_info(" + objTableName + ")";
                    bool hasUseCacheSpace = false;
                    bool hasImage = false;
                    bool hasTblId = false;
                    using (var r = c.ExecuteReader())
                    {
                        int nameIndex = r.GetOrdinal("name");
                        while (r.Read())
                        {
                            string columnName = r.GetString(nameIndex);
                            if (columnName.Equals(FIELD_USE_CACHE_SPACE))
                            {
                                hasUseCacheSpace = true;
                            }
                            else if (columnName.Equals(FIELD_IMAGE))
                            {
                                hasImage = true;
                            }
                            else if (columnName.Equals(FIELD_TBL_ID))
                            {
                                hasTblId = true;
                            }
                        }
                    }
                    if (!hasUseCacheSpace)
                    {
                        c.CommandText = "ALTER TABLE " + objTableName + " ADD COLUMN use_cache_space INTEGER";
                        c.ExecuteNonQuery();
                    }
                    if (!hasImage)
                    {
                        c.CommandText = "ALTER TABLE " + objTableName + " ADD COLUMN image INTEGER";
                        var t1 = c.ExecuteNonQuery();
                    }
                    if (!hasTblId)
                    {
                        c.CommandText = "ALTER TABLE " + objTableName + " ADD COLUMN tblId TEXT";
                        var t2 = c.ExecuteNonQuery();
                    }
                }
                var t3 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 12)(c);
                return null;
            }, false);
        }

        /// <summary>
        /// For each sandbox whose config holds a non-empty mirror path list, creates a new
        /// NSSandbox with the same ID and Magic but a fresh bind location. The mirror and token
        /// properties are removed and the new sandbox is saved as JSON. The config table is then
        /// renamed to the new sandbox's name, and the object table is dropped and recreated empty
        /// under its new name, so that sandbox's stored objects are discarded. Sandboxes without
        /// mirror paths are left unchanged.
        /// </summary>
        private static void Version_12_UpgradeTo_13()
        {
            logger.Info("upgrade schema to version 13");
            RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
            {
                foreach (var sandbox in NSSandboxDAO.ReadAllSandboxesOp()(c))
                {
                    var configTableName = NSSandboxDAO.GetConfigTableName(sandbox);
                    var objTableName = NSSandboxDAO.GetObjectTableName(sandbox);
                    Property mirrorProp = PropertyDAO.Get(RenleniaDb.Instance, configTableName, Property.MIRROR_PATHS);
                    string mirrorValue = mirrorProp == null ? null : mirrorProp.Value;
                    if (!string.IsNullOrEmpty(mirrorValue))
                    {
                        var mirrorPaths = JsonUtils.DeserializeObject<List<string>>(mirrorProp.Value);
                        if (mirrorPaths != null && mirrorPaths.Count > 0)
                        {
                            string bindLocation = MirrorHelper.CreateNewSandboxBindLocation(sandbox);
                            NSSandbox newSandbox = new NSSandbox(sandbox.ID, sandbox.Magic, bindLocation, false);
                            var newConfigTableName = NSSandboxDAO.GetConfigTableName(newSandbox);
                            var newObjTableName = NSSandboxDAO.GetObjectTableName(newSandbox);
                            var t1 = PropertyDAO.DeleteOp(configTableName, Property.MIRROR_PATHS)(c);
                            var t2 = PropertyDAO.DeleteOp(configTableName, Property.MIRROR_STATE)(c);
                            PropertyDAO.DeleteOp(configTableName, Property.SANDBOX_TOKEN_KEY)(c);
                            var sandboxJson = JsonUtils.SerializeObject(newSandbox);
                            var t3 = PropertyDAO.SaveOp(configTableName, Property.SANDBOX_JSON, sandboxJson)(c);

                            c.CommandText = "ALTER TABLE " + configTableName + " RENAME TO " + newConfigTableName;
                            var t4 = c.ExecuteNonQuery();

                            c.CommandText = "DROP TABLE IF EXISTS " + objTableName;
                            var t5 = c.ExecuteNonQuery();

                            var t6 = CreateObjectTableOp(newObjTableName)(c);
                        }
                    }
                }
                var t7 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 13)(c);
                return null;
            }, false);
        }

        /// <summary>
        /// Moves the connection timeout preference to an encrypted key: the value is encrypted with
        /// EncryptedToken, saved under the new key, and the plain key is deleted. A missing
        /// property or a null value leaves both keys unchanged.
        /// </summary>
        private static void Version_13_UpgradeTo_14()
        {
            logger.Info("upgrade schema to version 14");
            RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
            {
                Property prop = PropertyDAO.SelectOp(Property.DB_PROPERTY_KEY, Property.PREF_CONNECTION_TIMEOUT)(c);
                if (prop != null)
                {
                    if (prop.Value != null)
                    {
                        var value = EncryptedToken.Encrypt(prop.Value);
                        PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.PREF_CONNECTION_TIMEOUT_ENCRYPT, value)(c);
                        var t2 = PropertyDAO.DeleteOp(Property.DB_PROPERTY_KEY, Property.PREF_CONNECTION_TIMEOUT)(c);
                    }
                }
                var t3 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 14)(c);
                return null;
            }, false);
        }

        /// <summary>
        /// In each sandbox config that stores a last sync time, deletes both that time and the last
        /// sync version. Configs without the time keep their version.
        /// </summary>
        private static void Version_14_UpgradeTo_15()
        {
            logger.Info("upgrade schema to version 15");
            var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
            {
                var names = NSSandboxDAO.ReadAllSandboxesOp()(c).ConvertAll(ns =>
                {
                    return NSSandboxDAO.GetConfigTableName(ns);
                });
                foreach (var configTableName in names)
                {
                    var lt = PropertyDAO.SelectOp(configTableName, Property.LAST_SYNC_TIME)(c);
                    if (lt != null)
                    {
                        var t1 = PropertyDAO.DeleteOp(configTableName, Property.LAST_SYNC_VERSION)(c);
                        var t2 = PropertyDAO.DeleteOp(configTableName, Property.LAST_SYNC_TIME)(c);
                    }
                }
                var t3 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, 15)(c);
                return null;
            }, false);
        }

        /// <summary>
        /// Removes the clear-thumbnail property when it is present, then records the latest
        /// version, 16.
        /// </summary>
        private static void Version_15_UpgradeTo_16()
        {
            logger.Info("upgrade schema to version 16");
            var t = RenleniaDb.Instance.ExecuteSQLNonQuery<object>(c =>
            {
                if (PropertyDAO.SelectOp(Property.DB_PROPERTY_KEY, Property.CLEAR_THUMBNAIL)(c) != null)
                {
                    var t1 = PropertyDAO.DeleteOp(Property.DB_PROPERTY_KEY, Property.CLEAR_THUMBNAIL)(c);
                }
                var t2 = PropertyDAO.SaveOp(Property.DB_PROPERTY_KEY, Property.SCHEMA_VERSION_KEY, LATEST_SCHEMA_VERSION)(c);
                return null;
            }, false);
        }
        #endregion
    }
}
