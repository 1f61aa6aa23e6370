/*
 * Defines the fixed key strings under which settings and bookkeeping values are stored as rows of
 * the key/value tables that PropertyDAO manages. It also defines Property, the immutable key/value
 * pair that PropertyDAO writes with REPLACE INTO and builds again from the first matching row on a
 * read. Tables made by PropertyDAO.CreateTableOp declare the key column UNIQUE, so saving a key
 * that already exists overwrites its row instead of adding a second one. Several later constants
 * are aliases of earlier keys, so writing through either name touches the same row.
 */
using System;

namespace Renlenia.Common.DAO
{
    public class Property
    {
        /// <summary>
        /// Each constant's value is the literal text stored in the key column. If that text
        /// changes, lookups with the new text no longer find rows saved under the old one, so the
        /// strings must stay fixed even if the C# names change.
        /// </summary>
        public const String PROPERTY_KEY_PINNED_SANDBOX_ID_SET = "pinned_sandbox_id_set";
        [Obsolete("This property is obsolete; use sandbox_name instead")]
        public const String PROPERTY_KEY_ROOT_PATH = "root_ns";
        public const String PROPERTY_KEY_USER_NAME = "user_name";
        /// <summary>
        /// The stored text is user_id; it does not follow the constant's name.
        /// </summary>
        public const String PROPERTY_KEY_ETP_CUSTOM_AUTH_ID = "user_id";
        [Obsolete("This property is obsolete; use encrypted_token instead")]
        public const String PROPERTY_KEY_TOKEN = "token";
        public const String PROPERTY_KEY_ENCRYPTED_TOKEN = "encrypted_token";
        public const String PROPERTY_KEY_MACHINE_NAME = "machine_name";
        public const String PROPERTY_KEY_PROXY_ENABLED = "proxy_enabled";
        public const String PROPERTY_KEY_PROXY_ADDRESS = "proxy_address";
        public const String PROPERTY_KEY_PROXY_PORT = "proxy_port";
        public const String PROPERTY_KEY_PROXY_USER_NAME = "proxy_user_name";
        public const String PROPERTY_KEY_PROXY_PASSWORD = "proxy_password";
        public const String PROPERTY_KEY_LANGUAGE = "language";
        [Obsolete("This is only kept for compatible purpose")]
        public const String PROPERTY_KEY_IGNORE_LIST = "ignore_list";
        /// <summary>
        /// Each of these four schema-version keys belongs to a separately named DAO.
        /// SCHEMA_VERSION_KEY below is an alias of the first one.
        /// </summary>
        public const String PROPERTY_KEY_RENLENIADAO_SCHEMA_VERSION
                                      = "renleniaDAO_schema_version";
        public const String PROPERTY_KEY_LOCKED_FILE_DAO_SCHAME_VERSION
                                      = "lockedFileDAO_schema_version";
        public const String PROPERTY_KEY_SYNC_ERROR_DAO_SCHAME_VERSION
                                      = "syncErrorDAO_schema_version";
        public const String PROPERTY_KEY_EVENTDAO_SCHAME_VERSION
                                      = "eventDAO_schema_version";
        public const String PROPERTY_KEY_EVENTID_CHECKPOINT
                                      = "eventid_checkpoint";
        public const String PROPERTY_KEY_ENABLE_LAN_SYNC
                                      = "enable_lansync";
        public const String PROPERTY_KEY_SHOW_SHORTCUTS
                                      = "show_shortcuts";
        public const String PROPERTY_KEY_UPLOAD_FILES
                                      = "upload_files";
        public const String PROPERTY_KEY_OUTLOOK_MAIL_ITEMS
                                      = "outlook_mail_items";
        public const String PROPERTY_KEY_TRAFFIC_HISTORY
                                      = "traffic_history";
        public const String PROPERTY_KEY_BCRYPT_PWD_HASH = "bcrypt_pwd_hash";
        public const String PROPERTY_KEY_ENABLE_ACCESS_PROTECTION
                                      = "enable_access_protection";
        public const String PROPERTY_KEY_LATEST_UPLOAD_FILE_DATE
                                      = "latest_upload_file_date";
        /// <summary>
        /// Keeping the text reserved means a new key cannot collide with rows already saved as
        /// sndid_snapshot.
        /// </summary>
        [Obsolete("It is not used, keep it here to avoid reusing in the future")]
        public const string PROPERTY_KEY_SANDBOXID_SNAPHOST
                                      = "sndid_snapshot";
        public const string PROPERTY_KEY_PICTURE_AUTOCOMPRESS
                                      = "picture_auto_compress";
        public const string PROPERTY_KEY_NOTIFY_ON_FILES_UPDATED
                                      = "notify_on_files_updated";
        public const string PROPERTY_KEY_AUTOSTART
                                      = "autostart";
        public const string PROPERTY_KEY_SHOULD_PROMPT_AUTOSTART
                                      = "should_prompt_autostart";
        public const string PROPERTY_KEY_APP_VERSION
                                      = "app_version";
        public const string PROPERTY_KEY_USER_NICK
                                      = "user_nick";
        public const string PROPERTY_KEY_ALL_SANDBOX_LIST
                                      = "all_sandbox_list";
        public const string PROPERTY_KEY_QUICK_OPEN_SIZE
                                      = "quick_open_size";
        public const string PROPERTY_KEY_PUB_BY_EMAIL_WINDOW_SIZE
                                      = "pub_by_email_size";
        public const string PROPERTY_KEY_MAIN_FORM_CLIENT_RECTANGLE
                                      = "main_form_client_rectangle";
        [Obsolete("Save remote wipe key instead of LAN sync cipher to keep data safe.")]
        public const string PROPERTY_KEY_LAN_SYNC_CIPHER
                                      = "lan_sync_cipher";
        public const string PROPERTY_KEY_SANDBOX_NAME
                                      = "sandbox_name";
        [Obsolete("read all sandbox info from NSSandboxHelper#ReadAllSandboxInfoFromDBOrNull")]
        public const string PROPERTY_KEY_SANDBOX_MONOPERMS
                                      = "sandbox_permission";
        public const string PROPERTY_KEY_SANDBOX_PATHPERMS
                                      = "sandbox_pathperms";
        public const string PROPERTY_KEY_SHOW_BOOK_MARK_FORM
                                      = "show_book_mark_form";
        public const string PROPERTY_KEY_DO_NOT_SHOW_EMAIL_PUB_SUCCESS_DIALOG
                                      = "no_email_pub_success_dialog";
        public const string PROPERTY_KEY_CC_TO_MYSELF
                                      = "cc_to_me";
        public const string PROPERTY_KEY_SHARE_TO_EVERYONE
                                      = "share_to_everyone";
        public const string PROPERTY_KEY_SEARCH_HOT_KEY
                                      = "search_hot_key";
        public const string PROPERTY_KEY_DIRECT_OPEN_FOLDER 
                                      = "direct_open_folder";
        public const string PROPERTY_KEY_ENABLE_SAFE_GUARD
                                      = "enable_safe_guard";
        public const string PROPERTY_KEY_LOGIN_DATE
                                      = "login_date";
        public const string PROPERTY_KEY_LAST_PROMPT_DATE
                                      = "last_prompt_date";
        public const string PROPERTY_KEY_LOCAL_CONTACT_LIST
                                      = "local_contact_list";
        public const string PROPERTY_KEY_SEARCH_HISTORY
                                      = "search_history";
        public const string PROPERTY_KEY_CUSTOM_RESOURCES_CONFIG
                                      = "custom_resources_config";
        public const string PROPERTY_KEY_CACHE_MAX_USAGE_PERCENT
                                      = "cache_max_usage_percent";
        public const string PROPERTY_KEY_CACHE_REMAIN_DAYS        
                                      = "cache_remain_days";
        public const string PROPERTY_KEY_PROMPT_TIMES
                                      = "prompt_times";
        public const string PROPERTY_KEY_NEVER_PROMPT
                                      = "never_prompt";
        public const string PROPERTY_KEY_UNREAD_EVENTS_COUNT
                                      = "unread_events_count";
        public const string PROPERTY_KEY_UPSTREAM_CHECKPOINT
                                      = "upstream_queue_checkpoint";
        // We have remote wipe key now instead of this property
        [Obsolete("Replaced by PROPERTY_KEY_REMOTE_WIPE_KEY.")]
        public const string PROPERTY_KEY_WIPE_DATA_WHEN_LOST_ACCESS
                                      = "wipe_data_when_lost_access";
        public const string PROPERTY_KEY_REMOTE_WIPE_KEY
                                      = "remote_wipe_key";

        /// <summary>
        /// The names that the schema upgrades of RenleniaObjectDAO use. DB_PROPERTY_KEY is the
        /// shared table that holds the global keys; the others are keys.
        /// </summary>
        public const string DB_PROPERTY_KEY = PropertyDAO.TABLE_PROPERTY;
        /// <summary>
        /// An alias holds the same string as its source, so SCHEMA_VERSION_KEY and
        /// PROPERTY_KEY_RENLENIADAO_SCHEMA_VERSION read and write one row. DB_SCOPE_KEY and
        /// PROPERTY_KEY_ALL_SANDBOX_LIST likewise share a row.
        /// </summary>
        public const string SCHEMA_VERSION_KEY = PROPERTY_KEY_RENLENIADAO_SCHEMA_VERSION;
        /// <summary>
        /// Because these are const, the RenleniaProperty members they copy must also be
        /// compile-time constants, and their values are fixed into this class at build time.
        /// </summary>
        public const string SANDBOX_JSON = RenleniaProperty.JSON_KEY_NSSANDBOX;
        public const string SANDBOXINFO_JSON = RenleniaProperty.JSON_KEY_CAPS_ON_PATH;
        public const string DB_SCOPE_KEY = PROPERTY_KEY_ALL_SANDBOX_LIST;
#pragma warning disable 618
        public const string SANDBOX_PERMISSION_KEY = PROPERTY_KEY_SANDBOX_MONOPERMS;
        /// <summary>
        /// TOKEN_KEY and SANDBOX_TOKEN_KEY both resolve to the text token, so within a given table
        /// they address the same row.
        /// </summary>
        public const string TOKEN_KEY = PROPERTY_KEY_TOKEN;
        public const string SANDBOX_TOKEN_KEY = PROPERTY_KEY_TOKEN;
        public const string PREF_CONNECTION_TIMEOUT = PROPERTY_KEY_TOKEN;
        public const string OBSOLETE_PROPERTY_KEY = PROPERTY_KEY_SANDBOXID_SNAPHOST;
#pragma warning restore 618
        /// <summary>
        /// This alias sits after the restore because PROPERTY_KEY_ENCRYPTED_TOKEN is not marked
        /// obsolete and needs no suppression.
        /// </summary>
        public const string PREF_CONNECTION_TIMEOUT_ENCRYPT = PROPERTY_KEY_ENCRYPTED_TOKEN;
        /// <summary>
        /// These keys have no PROPERTY_KEY_ counterpart, so their text is given here directly.
        /// </summary>
        public const string MIRROR_PATHS = "mirror_paths";
        public const string MIRROR_STATE = "mirror_state";
        public const string LAST_SYNC_TIME = "last_sync_time";
        public const string LAST_SYNC_VERSION = "last_sync_version";
        public const string CLEAR_THUMBNAIL = "clear_thumbnail";
        /// <summary>
        /// Both fields are readonly and set only in the constructor, so a Property never changes
        /// after it is created.
        /// </summary>
        readonly string _key;
        readonly string _value;
        
        /// <summary>
        /// Rejects null but accepts empty strings. For example, new Property("language", "") is
        /// valid, yet PropertyDAO.GetString returns its default for that row because it treats an
        /// empty value the same as a missing one.
        /// </summary>
        public Property(string key, string value)
        {
            // The key is checked first, so when both arguments are null the exception names key.
            if (key == null) throw new ArgumentNullException("key");
            _key = key;

            // The message includes the key so that a failed save or read shows which entry had no
            // value. PropertyDAO.SelectOp also builds Property from database rows, so it reaches
            // this check as well.
            if (value == null) throw new ArgumentNullException("value", "Null value is not allowed. Key : " + key);
            _value = value;
        }

        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Never null, because the constructor rejects null values. It may be empty.
        /// </summary>
        public string Value
        {
            get { return _value; }
        }

        /// <summary>
        /// For a key of language with a value of en, this returns property{key=language, value=en}.
        /// </summary>
        public override string ToString()
        {
            return "property{key=" + Key + ", value=" + Value + "}";
        }
    }
}
