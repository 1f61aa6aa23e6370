namespace Renlenia.Common.DAO
{
    /// <summary>
    /// Keys of the JSON records kept in each sync folder's config table.
    /// </summary>
    public static class RenleniaProperty
    {
        /// <summary>
        /// The folder record (NSSandbox.ToJson) that ReadAllSandboxes reads back.
        /// </summary>
        public const string JSON_KEY_NSSANDBOX = "nssandbox";

        /// <summary>
        /// The folder's list of capabilities on paths.
        /// </summary>
        public const string JSON_KEY_CAPS_ON_PATH = Property.PROPERTY_KEY_SANDBOX_PATHPERMS;
    }
}
