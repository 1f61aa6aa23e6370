using LogicNP.EZNamespaceExtensions;
using Renlenia.Common;
using Renlenia.NamespaceExt;

namespace App.Resources
{
    /// <summary>
    /// The members of UiStrings that the designer file lacks: the menu verbs and data formats as
    /// constants, and messages read from the resources like the designer's own.
    /// </summary>
    internal partial class UiStrings
    {
        // The framework's own verbs (NSEFolder runs them itself).
        internal const string VERB_OPEN_FILE = "open";
        internal const string VERB_OPEN_WITH_EXP = "Explore";
        internal const string VERB_RENAME = "rename";
        internal const string VERB_COPY = "copy";
        internal const string VERB_CUT = "cut";
        internal const string VERB_DELETE = "delete";

        internal const string VERB_NEW_FOLDER = MenuItemVerbConstants.MenuItemVerbNewFolder;
        internal const string VERB_NEW_DOC = MenuItemVerbConstants.MenuItemVerbNewWordFile;
        internal const string VERB_NEW_PPT = MenuItemVerbConstants.MenuItemVerbNewPowerPointFile;
        internal const string VERB_NEW_XLS = MenuItemVerbConstants.MenuItemVerbNewExcelFile;
        internal const string VERB_NEW_NGL = MenuItemVerbConstants.MenuItemVerbNewNgmFile;
        internal const string VERB_NEW_NOL = MenuItemVerbConstants.MenuItemVerbNewNolFile;
        internal const string VERB_NEW_PPT_NGL = MenuItemVerbConstants.MenuItemVerbNewNbmxFile;
        internal const string VERB_NEW_MD = MenuItemVerbConstants.MenuItemVerbNewMdFile;
        internal const string VERB_NEW_TXT = MenuItemVerbConstants.MenuItemVerbNewTextFile;
        internal const string VERB_VIEW_FOLDER_RECENT_UPDATES = MenuItemVerbConstants.MenuItemVerbViewFolderUpdates;
        internal const string VERB_ZIP_MULTI = MenuItemVerbConstants.MenuItemVerbCompress;
        internal const string VERB_SET_PERMISSION = MenuItemVerbConstants.MenuItemVerbSetPermission;
        internal const string VERB_GET_SHARE_LINK = MenuItemVerbConstants.MenuItemVerbGetSharelink;
        internal const string VERB_VIEW_FILE_HISTORY = MenuItemVerbConstants.MenuItemVerbViewFileHistory;
        internal const string VERB_OPEN_WITH_OPTION = MenuItemVerbConstants.MenuItemVerbOpenWith;
        internal const string VERB_ADD_TO_BOOKMARK = MenuItemVerbConstants.MenuItemVerbAddBookmark;
        internal const string VERB_VIEW_RECENT_UPDATES = MenuItemVerbConstants.MenuItemVerbViewRecentUpdates;
        internal const string VERB_PLACEHOLDER_FOLDER_DOWNLOAD = MenuItemVerbConstants.MenuItemVerbDownloadFolder;
        internal const string VERB_IMMEDIATE_UPLOAD_FILE = MenuItemVerbConstants.MenuItemVerbUploadFileImmediately;
        internal const string VERB_PLACEHOLDER_FILE_DOWNLOAD = MenuItemVerbConstants.MenuItemVerbDownloadFile;
        internal const string VERB_FOLDER_FREE_SPACE = MenuItemVerbConstants.MenuItemVerbFreeupFolderSpace;
        internal const string VERB_BUILD_DESKTOP_SHORTCUT = MenuItemVerbConstants.MenuItemVerbSendLinkToDesktop;

        /// <summary>
        /// The extension's own clipboard format: the full paths of the items dragged or copied.
        /// </summary>
        internal const string NsDataFormatItemPath = NSEItemConstants.NS_EXTENSION_DATA_FORMAT;
        internal const string NsFileContents = NSEDataObject.CFSTR_FILECONTENTS;
        internal const string NsFileDescriptor = NSEDataObject.CFSTR_FILEDESCRIPTORW;

        /// <summary>
        /// Files of the sync client inside a sync folder start with this and are not listed.
        /// </summary>
        internal const string INTERNAL_FILE_PREFIX = ".renlenia";

        internal static string DELETE_FAIL => ResourceManager.GetString(nameof(DELETE_FAIL), resourceCulture);

        internal static string THIS_SHOULD_NEVER_HAPPEN => ResourceManager.GetString(nameof(THIS_SHOULD_NEVER_HAPPEN), resourceCulture);

        internal static string UNRECOGNIZED_OPERATION => ResourceManager.GetString(nameof(UNRECOGNIZED_OPERATION), resourceCulture);
    }
}
