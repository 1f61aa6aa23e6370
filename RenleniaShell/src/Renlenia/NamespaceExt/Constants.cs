namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// Names NsRoot uses for its registration, its files and the verbs of the sync folder menu. The
    /// app's own verbs are those of MenuItemVerbConstants; "Explore" and "copy" are the framework's.
    /// </summary>
    public static class Constants
    {
        public const string APP_NAME = "Renlenia";
        /// <summary>
        /// The handler's key under Folder\shellex\ContextMenuHandlers.
        /// </summary>
        public const string CLASS_FOLDER = "RenleniaShell";

        public const string REGISTRY_KEY_COOPERATIVE_SHELL = @"SOFTWARE\Renlenia\CooperativeShell";
        public const string REGISTRY_KEY_COOPERATIVE_SHELL_VALUE_DEPLOYED = "Deployed";
        /// <summary>
        /// The shell calls NsRoot's copy hook (IShellExtension) for folders once it is listed here.
        /// </summary>
        public const string REGISTRY_KEY_COPY_HOOK = @"Directory\shellex\CopyHookHandlers\" + CopyHookConstants.CopyHookName;
        public const string ERROR_READING_REGISTRY_KEY_VALUE = "Error reading registry key value";

        public const string FOLDER_NAME_LIB = "lib";
        public const string EXTENSION_NAME_DLL = ".dll";
        public const string EXTENSION_NAME_LNK = ".lnk";
        public const string FILENAME_ICON_SANDBOX_TARGET = "Renlenia.ico";

        public const string VERB_EXPLORER = "Explore";
        public const string VERB_COPY = "copy";
        public const string VERB_OPEN_IN_WEB_BROWSER = MenuItemVerbConstants.MenuItemVerbOpenInWebBrowser;
        public const string VERB_VIEW_BASIC_INFO = MenuItemVerbConstants.MenuItemVerbViewBasicInfo;
        public const string VERB_INVITE_FRIEND_TO_SYNC = MenuItemVerbConstants.MenuItemVerbSetPermission;
        public const string VERB_ADD_BOOKMARK = MenuItemVerbConstants.MenuItemVerbAddBookmark;
        public const string VERB_CANCEL_JOIN = MenuItemVerbConstants.MenuItemVerbCancelJoin;
        public const string VERB_CANCEL_SYNC = MenuItemVerbConstants.MenuItemVerbStopSync;
        public const string VERB_SYNC_TO_LOCAL = MenuItemVerbConstants.MenuItemVerbSyncToLocal;
        public const string VERB_CREATE_DESKTOP_SHORTCUT = MenuItemVerbConstants.MenuItemVerbSendLinkToDesktop;
        /// <summary>
        /// The background item "create a new sync folder"; it asks the desktop client to open the
        /// Renlenia web page in the browser.
        /// </summary>
        public const string VERB_OPEN_IN_DESKTOP = MenuItemVerbConstants.MenuItemVerbCreateNewFolder;
    }
}
