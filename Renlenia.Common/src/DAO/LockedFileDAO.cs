/*
 * Keeps per-sandbox lock information for files in a "locked_files" table of RenleniaDb. Each
 * LockInfo is stored as JSON under a unique (sandbox id, path) pair. Each query or update is built
 * as an operation lambda and passed to RenleniaDb.Instance to run. The table's schema version is
 * kept as a property in the "Global" table: ShouldUpgradeSchema reports whether an upgrade is due,
 * and UpgradeSchema creates the table and records the version when none is stored.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using log4net;
using Newtonsoft.Json;
using SyvoNor.Utils;

namespace Renlenia.Common.DAO
{
	public class LockedFileDAO
	{
		private static readonly ILog Logger = LogManager.GetLogger(typeof (LockedFileDAO));

		const string TABLE_LOCKED_FILES = "locked_files";

		const string ROW_ID = "id";

		const string ROW_SANDBOX_ID = "sandbox_id";

		const string ROW_FILE_PATH = "file_path";

		const string ROW_DATA = "data";

		/// <summary>
		/// The insert passes NULL for id, so SQLite assigns the next rowid to this INTEGER PRIMARY
		/// KEY column.
		/// </summary>
		private static readonly string FIELDS = "(" + ROW_ID + ","
		                                        + ROW_SANDBOX_ID + ","
		                                        + ROW_FILE_PATH + ","
		                                        + ROW_DATA + ")";

		private static string GET_ALL_LOCKED_FILES()
		{
			return "SELECT " + ROW_FILE_PATH + ", " + ROW_DATA + " FROM " +
			       TABLE_LOCKED_FILES + " WHERE " + ROW_SANDBOX_ID + "=@" + ROW_SANDBOX_ID;
		}

		private static string GET_LOCKED_FILE()
		{
			return "SELECT " + ROW_DATA +
			       " FROM " + TABLE_LOCKED_FILES + " WHERE " + ROW_SANDBOX_ID + "=@" + ROW_SANDBOX_ID + " AND "
			       + ROW_FILE_PATH + "=@" + ROW_FILE_PATH;
		}

		private static string INSERT_LOCKED_FILE()
		{
			// OR IGNORE makes an insert for a (sandbox_id, file_path) pair that already exists a
			// no-op, leaving the stored data unchanged.
			return "INSERT OR IGNORE INTO " + TABLE_LOCKED_FILES + FIELDS
			       + " VALUES (NULL,@" + ROW_SANDBOX_ID + ",@" + ROW_FILE_PATH + ",@" + ROW_DATA + ")";
		}

		/// <summary>
		/// With removeWholeSandbox true, only the sandbox filter remains, so every row of that
		/// sandbox is deleted.
		/// </summary>
		private static string REMOVE_LOCKED_FILE(bool removeWholeSandbox)
		{
			var sql = "DELETE FROM " + TABLE_LOCKED_FILES + " WHERE " + ROW_SANDBOX_ID + "=@" + ROW_SANDBOX_ID;
			if (!removeWholeSandbox)
			{
				sql += " AND " + ROW_FILE_PATH + "=@" + ROW_FILE_PATH;
			}

			return sql;
		}

		private static SQLOperator.SqlOperation<object> CREATE_TABLE_OPERATION()
		{
			// The debug message is logged when the operation is built, not when it runs.
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("Create table " + TABLE_LOCKED_FILES);
			}

			return op =>
			{
				op.CommandText =
					"CREATE TABLE " + TABLE_LOCKED_FILES + " ( " + ROW_ID + " INTEGER PRIMARY KEY, "
					+ ROW_SANDBOX_ID + " INTEGER, " + ROW_FILE_PATH + " TEXT, "
					+ ROW_DATA + " TEXT, "
					+ "UNIQUE(" + ROW_SANDBOX_ID + "," + ROW_FILE_PATH + "));";
				op.ExecuteNonQuery();
				// The same command object is reused: setting CommandText again runs the index
				// creation as a second statement after the table exists.
				op.CommandText =
					"CREATE INDEX IF NOT EXISTS lf_index ON " + TABLE_LOCKED_FILES + "(" + ROW_SANDBOX_ID + ","
					+ ROW_FILE_PATH + ");";
				op.ExecuteNonQuery();
				return null;
			};
		}

		private static SQLOperator.SqlOperation<bool> INSERT_OPERATION(long sandboxId, string filePath, LockInfo info)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("INSERT_OP: " + sandboxId + ", " + filePath);
			}

			return op =>
			{
				op.CommandText = INSERT_LOCKED_FILE();
				op.Parameters.AddWithValue("@" + ROW_SANDBOX_ID, sandboxId);
				op.Parameters.AddWithValue("@" + ROW_FILE_PATH, filePath);
				var json = JsonUtils.SerializeObject(info);
				op.Parameters.AddWithValue("@" + ROW_DATA, json);
				// Gives true only when one row was written; a duplicate pair is ignored and yields
				// false.
				return op.ExecuteNonQuery() == 1;
			};
		}

		private static SQLOperator.SqlOperation<LockInfo> GET_OPERATION(long sandboxId, string filePath)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("GET_OP: " + sandboxId + ", " + filePath);
			}

			return op =>
			{
				op.CommandText = GET_LOCKED_FILE();
				op.Parameters.AddWithValue("@" + ROW_SANDBOX_ID, sandboxId);
				op.Parameters.AddWithValue("@" + ROW_FILE_PATH, filePath);
				// The reader is disposed in the finally block, whether a row was found or
				// deserialization threw.
				var reader = op.ExecuteReader();
				try
				{
					if (!reader.Read())
					{
						// No matching row: the caller of GetFile receives null.
						return null;
					}

					var info = reader.GetString(0);
					// A stored row must carry non-empty JSON; an empty data column fails this
					// state check.
					Preconditions.CheckState(!string.IsNullOrEmpty(info));
					return JsonUtils.DeserializeObject<LockInfo>(info);
				}
				finally
				{
					reader.Dispose();
				}
			};
		}

		internal static SQLOperator.SqlOperation<Dictionary<string, LockInfo>> GET_ALL_LOCKED_FILES_OPERATION(NSSandbox sandbox)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("GET_ALL_OP: " + sandbox);
			}

			return op =>
			{
				op.CommandText = GET_ALL_LOCKED_FILES();
				op.Parameters.AddWithValue("@" + ROW_SANDBOX_ID, sandbox.ID);
				using (var reader = op.ExecuteReader())
				{
					// Keys are paths and values their lock info. A sandbox with no rows gives an
					// empty dictionary, and the UNIQUE(sandbox_id, file_path) constraint keeps Add
					// from meeting a repeated path.
					var dict = new Dictionary<string, LockInfo>();
					while (reader.Read())
					{
						var path = reader.GetString(0);
						var info = reader.GetString(1);

						Preconditions.CheckState(!string.IsNullOrEmpty(info));
						dict.Add(path, JsonUtils.DeserializeObject<LockInfo>(info));
					}

					return dict;
				}
			};
		}

		private static SQLOperator.SqlOperation<object> REMOVE_OPERATION(long sandboxId, string filePath)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.Debug("REMOVE_OP: " + sandboxId + ", " + filePath);
			}

			return op =>
			{
				// A null filePath selects deletion of the whole sandbox, which is how
				// RemoveSandbox reuses this operation.
				var removeWholeSandbox = filePath == null;
				op.CommandText = REMOVE_LOCKED_FILE(removeWholeSandbox);
				op.Parameters.AddWithValue("@" + ROW_SANDBOX_ID, sandboxId);
				if (!removeWholeSandbox)
				{
					op.Parameters.AddWithValue("@" + ROW_FILE_PATH, filePath);
				}

				// The affected-row count is not passed on, so removing a path with no row behaves
				// the same as a real deletion.
				var affectedRow = op.ExecuteNonQuery();
				return null;
			};
		}

		internal static void CreateTable()
		{
			RenleniaDb.Instance.ExecuteSQLNonQuery(CREATE_TABLE_OPERATION());
		}

		public static void AddFile(RenleniaPath nsPath, LockInfo result)
		{
			// The path is stored in its ToRenleniaPath form. GetFile and RemoveFile look it up in
			// the same form.
			RenleniaDb.Instance.ExecuteSQLNonQuery(INSERT_OPERATION(nsPath.Sandbox.ID, nsPath.ToRenleniaPath(),
				result));
		}

		public static LockInfo GetFile(RenleniaPath nsPath)
		{
			return RenleniaDb.Instance.ExecuteSQLReader(GET_OPERATION(nsPath.Sandbox.ID,
				nsPath.ToRenleniaPath()));
		}

		public static void RemoveFile(RenleniaPath nsPath)
		{
			RenleniaDb.Instance.ExecuteSQLNonQuery(REMOVE_OPERATION(nsPath.Sandbox.ID,
				nsPath.ToRenleniaPath()));
		}

		public static void RemoveSandbox(long sandboxId)
		{
			RenleniaDb.Instance.ExecuteSQLNonQuery(REMOVE_OPERATION(sandboxId, null));
		}

		public static Dictionary<string, LockInfo> GetAllFile(NSSandbox sandbox)
		{
			return RenleniaDb.Instance.ExecuteSQLReader(GET_ALL_LOCKED_FILES_OPERATION(sandbox));
		}

		internal static void SaveSchemaVersion()
		{
			PropertyDAO.Save(RenleniaDb.Instance, "Global", KEY_SCHEMA_VERSION,
				CURRENT_SCHEMA_VERSION.ToString());
		}

		private static readonly string KEY_SCHEMA_VERSION = "LockedFilesSchemaVersion";

		private const int CURRENT_SCHEMA_VERSION = 1;

		public static bool ShouldUpgradeSchema()
		{
			// A missing property defaults to 0, so a database that never recorded a version counts
			// as v0 and needs an upgrade.
			var currentVersion = PropertyDAO.GetInt(RenleniaDb.Instance, "Global",
				KEY_SCHEMA_VERSION, 0);
			return currentVersion < CURRENT_SCHEMA_VERSION;
		}

		public static void UpgradeSchema()
		{
			var currentVersion = PropertyDAO.GetInt(RenleniaDb.Instance, "Global", KEY_SCHEMA_VERSION, 0);

			// Only version 0 is upgraded; a stored version above 1 also falls through without
			// change.
			if (currentVersion == CURRENT_SCHEMA_VERSION)
			{
				return;
			}

			if (currentVersion == 0)
			{
				UpgradeFromSchema0To1();
			}
		}

		/// <summary>
		/// v0 -> v1
		/// Forbid different sandbox's sync threads to use the
		/// same locked files cache.
		/// </summary>
		private static void UpgradeFromSchema0To1()
		{
			Logger.Info("Upgrade LockedFilesCache schema v0 -> v1");

			// Table creation and the version write run in one operation, and the version is saved
			// only after the table statements have run.
			RenleniaDb.Instance.ExecuteSQLNonQuery<object>(op =>
			{
				CREATE_TABLE_OPERATION().Invoke(op);
				PropertyDAO.SaveOp("Global", new Property(KEY_SCHEMA_VERSION, CURRENT_SCHEMA_VERSION.ToString()))
					.Invoke(op);
				return null;
			});
		}
	}

	/// <summary>
	/// OptIn serializes only the fields marked JsonProperty, and JsonConstructor maps the JSON
	/// names back to the constructor parameters.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class LockInfo
	{
		[JsonProperty("userName")] public readonly string UserName;

		[JsonProperty("nickName")] public readonly string NickName;

		[JsonProperty("lockedTime")] public readonly long LockedTime;

		[JsonProperty("machineName")] public readonly string MachineName;

		[JsonProperty("opOrderStamp")] public readonly long OpOrderStamp;

		[JsonConstructor]
		public LockInfo(string userName, string nickName, long lockedTime, string machineName, long opOrderStamp)
		{
			this.UserName = userName;
			this.NickName = nickName;
			this.LockedTime = lockedTime;
			this.MachineName = machineName;
			this.OpOrderStamp = opOrderStamp;
		}

		public static LockInfo FromAuxInfo(AuxInfoBean bean)
		{
			// Only a bean flagged as locked can be converted; any other bean fails the argument
			// check.
			Preconditions.CheckArgument(bean.isLocked);
			return new LockInfo(bean.userName, bean.nickName, bean.lockedTime,
				bean.machineName, bean.opOrderStamp);
		}

		public bool IsLockedMoreThanSevenDays(System.DateTime now)
		{
			// LockedTime is Unix epoch seconds converted to local time. TimeSpan.Days truncates,
			// so a lock 6 days 23 hours old gives 6 and returns false.
			return (now - this.GetLockedTime()).Days >= 7;
		}

		private System.DateTime GetLockedTime()
		{
			return DateTimeUtils.UnixEpochSecondsToLocalTime(this.LockedTime);
		}

		public bool IsBefore(long opOrderStamp)
		{
			// The comparison is strict, so a lock whose stamp equals the argument is neither
			// before nor after it.
			return this.OpOrderStamp < opOrderStamp;
		}

		public bool IsAfter(long opOrderStamp)
		{
			return this.OpOrderStamp > opOrderStamp;
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (obj == this)
			{
				return true;
			}

			if (obj is LockInfo other)
			{
				// Only NickName is compared with the static string.Equals, which accepts null on
				// either side; MachineName and UserName are called on the other instance.
				return other.LockedTime == this.LockedTime
				       && other.MachineName.Equals(this.MachineName)
				       && string.Equals(other.NickName, this.NickName)
				       && other.UserName.Equals(this.UserName)
				       && other.OpOrderStamp.Equals(this.OpOrderStamp);
			}

			return false;
		}

		public override int GetHashCode()
		{
			var result = this.UserName.GetHashCode();

			// Uses the same five fields as Equals, each step multiplying the running result by 31;
			// a null NickName adds 0. For example, with NickName null the result after this step
			// is 31 times the UserName hash.
			result = 31 * result + (NickName == null ? 0 : NickName.GetHashCode());

			// The 64-bit LockedTime is folded to an int by XORing its high 32 bits into the low 32
			// bits.
			result = 31 * result + (int) (this.LockedTime ^ (this.LockedTime >> 32));

			result = 31 * result + this.MachineName.GetHashCode();

			result = 31 * result + this.OpOrderStamp.GetHashCode();

			return result;
		}

		public override string ToString()
		{
			// The lock time is shown as local long time only, without the date.
			return "LockInfo user: " + this.UserName + " nick: " +
			       this.NickName + " lockTime: " + DateTimeUtils.UnixEpochSecondsToLocalTime(this.LockedTime)
			       .ToLongTimeString() + " name: " + this.MachineName + " riskOpOrderStamp: " +
			       $"{this.OpOrderStamp}";
		}
	}
}
