using System;
using System.Collections.Generic;
using System.Data.SQLite;

using log4net;

namespace Renlenia.Common.DAO
{
    /// <summary>
    /// Data Access Object for the key/value property table. It use
    /// key/value pattern, so the logic is lack of semantic
    /// meaning. Currently it is independent from Sync DAO.
    /// </summary>
    public class PropertyDAO
    {
        public const string SYSTEM_CONFIG_TABLE = "config";

        internal const string ID = "id";
        internal const string KEY = "key";
        internal const string VALUE = "value";

        private const string KEY_ARG = "@key";
        private const string VALUE_ARG = "@value";

        internal static readonly string TABLE_PROPERTIES = "properties";
        /// <summary>
        /// The shared table of each database, which holds the schema versions.
        /// </summary>
        internal const string TABLE_PROPERTY = "Global";
        private static ILog _logger = LogManager.GetLogger(typeof(PropertyDAO));

        /// <summary>
        /// The table name is spliced in with string.Format, so it must be a fixed identifier such
        /// as TABLE_PROPERTIES. Only key and value are bound as parameters.
        /// </summary>
        private static string SelectPropertyFormat(string tableName)
        {
            // Because key is UNIQUE, at most one row can match, so LIMIT 1 does not change the
            // result.
            return string.Format(@"SELECT key, value FROM {0} WHERE key = @key LIMIT 1", tableName);
        }
        /// <summary>
        /// Together with the UNIQUE key column, REPLACE acts as an upsert: an existing row with the
        /// same key is deleted and a new one inserted, so its id changes.
        /// </summary>
        private static string SavePropertyFormat(string tableName)
        {
            return string.Format(
                @"REPLACE INTO {0} (key, value) 
                  VALUES (@key, @value)", tableName);
        }
        private static string DeletePropertyFormat(string tableName)
        {
            return string.Format(
                @"DELETE FROM {0} WHERE key = @key", tableName);
        }

        /// <summary>
        /// IF NOT EXISTS makes this op repeatable: running it on a database that already has the
        /// table changes nothing.
        /// </summary>
        internal static SQLOperator.SqlOperation<object> CreateTableOp(string tableName)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("PropertyDAO#CreateTableOp() invokes. tableName:" + tableName);
            }
            return cmd =>
            {
                // The UNIQUE key is what lets REPLACE overwrite instead of adding duplicates.
                // Removing it would make SelectOp's LIMIT 1 return an arbitrary match.
                cmd.CommandText = string.Format(@"
                CREATE TABLE IF NOT EXISTS {0}
                (id INTEGER PRIMARY KEY AUTOINCREMENT, 
                key     TEXT UNIQUE, 
                value   TEXT NOT NULL)", tableName);
                var result = cmd.ExecuteNonQuery();

                return null;
            };
        }

        internal static void CreateTable(SQLOperator sqlOperator, 
                                         string tableName)
        {
            sqlOperator
                .ExecuteSQLNonQuery(CreateTableOp(tableName));
        }

        public static SQLOperator.SqlOperation<object> SaveOp(string tableName, Property property)
        {
            return SaveOp(tableName, property.Key, property.Value);
        }
        /// <summary>
        /// This overload takes the value as an object and passes it straight into the parameter,
        /// without the null checks made by Property.
        /// </summary>
        public static SQLOperator.SqlOperation<object> SaveOp(string tableName, string key, object value)
        {
            return cmd =>
            {
                cmd.CommandText = SavePropertyFormat(tableName);
                cmd.Parameters.AddWithValue(KEY_ARG, key);
                cmd.Parameters.AddWithValue(VALUE_ARG, value);
                cmd.ExecuteNonQuery();

                return null;
            };
        }

        /// <summary>
        /// Save the property into the underling table.
        /// </summary>
        /// <param name="property">Property to be saved.</param>
        public static void Save(SQLOperator instance, string tableName, Property property)
        {
            instance.ExecuteSQLNonQuery(
                SaveOp(tableName, property)
                );
        }

        /// <summary>
        /// Save the key/value property into the DAO.
        /// </summary>
        public static void Save<T>(SQLOperator instance, string tableName, string key, T value)
        {
            var property = new Property(key, value.ToString());
            Save(instance, tableName, property);
        }

        /// <summary>
        /// Every save runs inside a single ExecuteSQLNonQuery call. An empty list runs no
        /// statement.
        /// </summary>
        public static void BatchSave(SQLOperator instance, string tableName, List<Property> properties)
        {
            instance.ExecuteSQLNonQuery(
                    conn =>
                    {
                        foreach (var property in properties)
                        {
                            SaveOp(tableName, property)(conn);
                        }
                        return null;
                    }, false);
        }

        internal static SQLOperator.SqlOperation<Property> SelectOp(string tableName,
                                            string key)
        {
            return cmd =>
            {
                cmd.CommandText = SelectPropertyFormat(tableName);
                cmd.Parameters.AddWithValue(KEY_ARG, key);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        // Both columns are read as strings; value is NOT NULL, so GetString(1)
                        // always has text to return.
                        return new Property(reader.GetString(0), reader.GetString(1));
                    }
                    else
                    {
                        return null;
                    }
                }
            };
        }

        /// <summary>
        /// Get the property with the specified key. If the property is not
        /// set by the caller, return null.
        /// </summary>
        /// <returns>the property with the key. if not found, null will be
        /// returned.</returns>
        public static Property Get(SQLOperator instance, string tableName, string key)
        {
            return instance.ExecuteSQLReader(
                SelectOp(tableName, key)
            );
        }

        /// <summary>
        /// Same as Get(key), but return corresponding String 
        /// value of the key. If failed, defaultValue will be 
        /// returned.
        /// </summary>
        public static string GetString(SQLOperator instance, string tableName, string key, string defaultValue)
        {
            var property = Get(instance, tableName, key);
            // A missing row and an empty value are treated alike: both yield defaultValue.
            if (property == null || string.IsNullOrEmpty(property.Value))
            {
                return defaultValue;
            }
            else
            {
                return property.Value;
            }
        }

        /// <summary>
        /// Same as Get(key), but return corresponding boolean 
        /// value of the key. If failed, defaultValue will be 
        /// returned.
        /// </summary>
        public static bool GetBool(SQLOperator instance, string tableName, string key, bool defaultValue)
        {
            // Passing null as the default means null here stands only for missing or empty, which
            // then falls back to defaultValue.
            var value = GetString(instance, tableName, key, null);
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                // Only "false" in any case (false.ToString() is "False") and "0" read as false.
                // Any other text, such as "yes", "2" or "off", reads as true.
                return !(value.Equals(false.ToString(), 
                    StringComparison.OrdinalIgnoreCase) || value.Equals("0"));
            }
        }
        /// <summary>
        /// Same as Get(key), but return corresponding integer 
        /// value of the key. If failed, defaultValue will be 
        /// returned.
        /// </summary>
        public static int GetInt(SQLOperator instance, string tableName, string key, int defaultValue)
        {
            int i;
            // TryParse fails on null, non-numeric text or overflow, and defaultValue is returned
            // instead. For example, "3000000000" exceeds Int32 and gives the default, while
            // GetLong would parse it.
            if (Int32.TryParse(GetString(instance, tableName, key, null), out i))
            {
                return i;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Same as Get(key), but return corresponding long
        /// value of the key. If failed, defaultValue will be 
        /// returned.
        /// </summary>
        public static long GetLong(SQLOperator instance, string tableName, string key, long defaultValue)
        {
            long l;
            if (long.TryParse(GetString(instance, tableName, key, null), out l))
            {
                return l;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Deleting a key that is not present affects zero rows and is not an error.
        /// </summary>
        public static SQLOperator.SqlOperation<object> DeleteOp(string tableName, string propertyKey)
        {
            return cmd =>
            {
                cmd.CommandText = DeletePropertyFormat(tableName);
                cmd.Parameters.AddWithValue(KEY_ARG, propertyKey);
                var rows = cmd.ExecuteNonQuery();
                return null;
            };
        }

        /// <summary>
        /// Delete the property with the specified key.
        /// </summary>
        public static void Delete(SQLOperator instance, string tableName, string propertyKey)
        {
            instance.ExecuteSQLNonQuery(
                DeleteOp(tableName, propertyKey)
            );
        }

        /// <summary>
        /// All deletes run inside one ExecuteSQLNonQuery call. An empty list runs no statement.
        /// </summary>
        public static void BatchDelete(SQLOperator instance, string tableName, List<string> propertyKeys)
        {
            instance.ExecuteSQLNonQuery(
                    conn =>
                    {
                        foreach (var property in propertyKeys)
                        {
                            DeleteOp(tableName, property)(conn);
                        }
                        return null;
                    }, false);
        }
    }
}
