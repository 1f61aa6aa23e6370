/*
 * Represents a single file as an item in a custom shell namespace, supplying the display name,
 * columns, attributes, icons, thumbnails, data stream and rename handling that the shell asks for.
 * A file may be a real local file or a sync placeholder. For a placeholder, size and modified time
 * are taken from the placeholder's stored metadata, and content and thumbnails are fetched over
 * named pipes. UpdateAttributesFromAds refreshes the Size and Mtime properties, so the column,
 * compare, stream and descriptor paths call it before reading them. Type and offline availability
 * are computed lazily on first use and then kept for the item's lifetime.
 */
using LogicNP.EZNamespaceExtensions;
using LogicNP.EZNamespaceExtensions.PropertySystem;
using log4net;
using App.Resources;
using Renlenia.Common;
using Renlenia.Common.Commands;
using Renlenia.Common.Helpers;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.Utils;
using System;
using System.Drawing;
using System.IO;
using Humanizer;
using System.Windows.Forms;
using File = Pri.LongPath.File;
using FileInfo = Pri.LongPath.FileInfo;
using Path = Pri.LongPath.Path;

namespace Renlenia.NamespaceExt
{
    public class NsFileItem : NSEItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(NsFileItem));

        #region Local data members

        /// <summary>
        /// Created on first access through the FileInfo property and kept afterwards; it is not
        /// rebuilt when FullPath changes.
        /// </summary>
        private FileInfo _fileInfo;

        /// <summary>
        /// Cache for Type; an empty or null value makes the next read look the type up again.
        /// </summary>
        private string _type;

        /// <summary>
        /// Only written out by Serialize; nothing else in this class reads it.
        /// </summary>
        private readonly string _sandboxName;

        /// <summary>
        /// Null means not yet computed; after the first read of IsAvailableOffline the answer is
        /// fixed for this instance.
        /// </summary>
        private bool? _isAvailableOffline;

        #endregion

        #region Public properties

        public string FullPath { get; private set; }

        /// <summary>
        /// With extensions hidden, a file named "report.txt" is shown as "report", and OnChangeName
        /// appends the extension back for the same reason.
        /// </summary>
        public string FileName
        {
            get
            {
                return NsExtContext.Instance.HideFileExt
                    ? Path.GetFileNameWithoutExtension(FullPath)
                    : Path.GetFileName(FullPath);
            }
        }

        public string Type
        {
            get
            {
                if (String.IsNullOrEmpty(_type))
                {
                    _type = Utils.GetFileTypeFromExtension(FullPath);
                }

                return _type;
            }
        }

        /// <summary>
        /// True exactly when the file is not a sync placeholder; the placeholder check runs only
        /// once per instance.
        /// </summary>
        public bool IsAvailableOffline
        {
            get
            {
                if (_isAvailableOffline == null)
                {
                    _isAvailableOffline = !NsSyncPlaceholder.IsPlaceholder(FullPath);
                }

                return _isAvailableOffline.GetValueOrDefault();
            }
        }

        private FileInfo FileInfo
        {
            get
            {
                if (_fileInfo == null)
                {
                    _fileInfo = new FileInfo(FullPath);
                }

                return _fileInfo;
            }
        }

        /// <summary>
        /// Holds 0 until UpdateAttributesFromAds runs on an existing file; for placeholders it is
        /// the remote original size rather than the local length.
        /// </summary>
        public long Size { get; private set; }

        /// <summary>
        /// Starts as DateTime.MinValue and is filled by UpdateAttributesFromAds; for placeholders
        /// it prefers the remote modified time.
        /// </summary>
        public DateTime Mtime { get; private set; }

        #endregion

        #region Constructor

        public NsFileItem(string sandboxName, string fullPath)
        {
            _sandboxName = sandboxName;
            FullPath = fullPath;
        }

        #endregion
        #region Implementation of ANsItem

        public override void GetIconFileAndIndex(GetIconFileAndIndexEventArgs e)
        {
            e.IconExtractMode = IconExtractMode.DirectlyFromIconFile;
            e.IconFile = FullPath;
        }

        public override CachingPolicy GetThumbnailCachingPolicy()
        {
            return CachingPolicy.AvoidFileSystemCaching;
        }

        public override void GetThumbnail(GetThumbnailEventArgs e)
        {
            try
            {
                // Placeholders have no real image data locally, so their thumbnail comes from the
                // alternate data stream cache instead of decoding the file.
                if (NsSyncPlaceholder.IsPlaceholder(FullPath))
                {
                    /*
                     * If is placeholder, the thumbnail is fetched once through the named pipe with the
                     * placeholder's remote info and cached to the ADS stream of the file, then read back from it.
                     */
                    var placeholder = NsSyncPlaceholder.Read(FullPath);
                    if (null != placeholder?.CmdBean)
                    {
                        if (ImageHelper.IsImageFile(FullPath))
                        {
                            // The pipe is contacted only when no cached thumbnail stream exists
                            // yet; later calls read straight from the ADS.
                            if (!NsSyncPlaceholder.HasThumbnailAdsStream(FullPath))
                            {
                                var tblId = placeholder.CmdBean.tblId;
                                var fileSize = placeholder.OriginalFileSize;
                                var version = placeholder.CmdBean.version;
                                using (var thumbStream = NsExtPipeClient.Instance.GetThumbnailStream(FullPath, tblId,
                                    StringPool.ReadString(1353), fileSize, version))
                                {
                                    NsSyncPlaceholder.WriteThumbnailAdsStream(FullPath, thumbStream);
                                }
                            }

                            // An empty or missing ADS stream leaves e.Thumbnail unset, so the
                            // shell falls back to its default icon.
                            using (var adsThumbStream = NsSyncPlaceholder.ReadAdsThumbnailStream(FullPath))
                            {
                                if (null == adsThumbStream || adsThumbStream.Length <= 0)
                                {
                                    return;
                                }

                                using (var streamBitmap = new Bitmap(adsThumbStream))
                                {
                                    // Copying into a new Bitmap detaches the result from
                                    // adsThumbStream, which is disposed when the using block ends.
                                    e.Thumbnail = new Bitmap(streamBitmap);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Empty or missing local files are skipped, because decoding them as images
                    // would fail.
                    if (FileInfo.Exists)
                    {
                        if (FileInfo.Length > 0)
                        {
                            if (ImageHelper.IsImageFile(FullPath))
                            {
                                e.Thumbnail = new Bitmap(GetThumbnailPreservingAspectRatio(
                                    FullPath, e.Width, e.Height, true));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether a pipe error, a bad image or an I/O error, is logged and
                // swallowed, so the shell simply gets no thumbnail.
                Log.Warn(StringPool.ReadString(1358) + FullPath, ex);
            }
        }

        /// <summary>
        /// Scales an image to fit inside newWidth by maxHeight while keeping its proportions. For
        /// example, 800x600 with 256x256 stays 256 wide, and its height becomes 600*256/800 = 192.
        /// A 100x400 image with onlyResizeIfWider gets width 100, height 400 exceeds 256, so it
        /// becomes 64x256.
        /// </summary>
        public static Image GetThumbnailPreservingAspectRatio(
            string originalFile, int newWidth, int maxHeight, bool onlyResizeIfWider)
        {
            using (var image = Image.FromFile(originalFile))
            {
                if (onlyResizeIfWider)
                {
                    if (newWidth >= image.Width)
                    {
                        newWidth = image.Width;
                    }
                }

                // Integer arithmetic: the height is multiplied before dividing, so the result
                // truncates toward zero instead of losing precision early.
                var newHeight = image.Height * newWidth / image.Width;
                if (newHeight > maxHeight)
                {
                    newWidth = image.Width * maxHeight / image.Height;
                    newHeight = maxHeight;
                }

                return image.GetThumbnailImage(newWidth, newHeight, null, System.IntPtr.Zero);
            }
        }

        public override string GetInfoTip()
        {
            return FileName;
        }

        public override string GetDisplayName()
        {
            return FileName;
        }

        public override NSEItemAttributes GetAttributes(NSEItemAttributes requested)
        {
            // Every file gets this base set; the only flag that varies is Ghosted, added below.
            var attributes = NSEItemAttributes.CanCopy | NSEItemAttributes.CanMove |
                NSEItemAttributes.CanLink | NSEItemAttributes.Storage |
                NSEItemAttributes.CanRename | NSEItemAttributes.CanDelete |
                NSEItemAttributes.HasPropSheet | NSEItemAttributes.Stream |
                NSEItemAttributes.FileSystem;

            // Ghosting, which draws the icon dimmed, applies only to placeholders that lie inside
            // the mirrored sync space.
            if (MirrorHelper.IsPathInMirror(FullPath))
            {
                // file is in sync space;
                if (!IsAvailableOffline)
                {
                    attributes |= NSEItemAttributes.Ghosted;
                }
            }

            return attributes;
        }

        public override bool GetColumnValueEx(ref VARIANT value, ShellColumn column)
        {
            switch (column.Index)
            {
                case 0: // File name
                    value.SetValue(FileName);
                    return true;
                // Column 1 reports success without writing a value.
                case 1:
                    return true;
                case 2: // Update time
                    // Refreshed on every request, so placeholder metadata written since the last
                    // call is picked up.
                    UpdateAttributesFromAds();
                    // A string-typed request receives the local time formatted as text; any other
                    // type receives the DateTime itself so the shell can format and sort it.
                    if (PropertyType.VT_BSTR == value.vt)
                    {
                        value.SetValue(Mtime.ToLocalTime().ToString());
                    }
                    else
                    {
                        value.SetValue(Mtime.ToLocalTime());
                    }
                    return true;
                case 3: // File type
                    value.SetValue(Type);
                    return true;
                case 4: // File size
                    UpdateAttributesFromAds();
                    if (value.vt == PropertyType.VT_BSTR)
                    {
                        // Humanizer turns the byte count into a readable size string using the
                        // format read from the string pool.
                        value.SetValue(Size.Bytes().ToString(StringPool.ReadString(1431)));
                    }
                    else
                    {
                        value.SetValue(Size);
                    }
                    return true;
                case 5: // State
                    value.SetValue(IsAvailableOffline
                        ? UiStrings.COLUMN_VALUE_AVAILABLE_OFFLINE
                        : UiStrings.COLUMN_VALUE_ONLINE_ONLY);
                    return true;
            }
            return false;
        }

        /*
         * Cause of no custom available for implementation, we hacking the official getting file stream logic.
         * If item to read is an placeholder, transmit local placeholder file path through named pipe and
         * get cache file stream to return.
         */
        public override Stream GetStream()
        {
            // Must run first, because the branch below depends on Size having been loaded from
            // placeholder metadata.
            UpdateAttributesFromAds();

            if (NsSyncPlaceholder.IsPlaceholder(FullPath))
            {
                // A placeholder is downloaded through the pipe unless its ADS is valid and its
                // recorded size is 0; in that case the local placeholder file itself is opened.
                if (!NsSyncPlaceholder.IsAdsValid(FullPath) || Size > 0)
                {
                    return NsExtPipeClient.Instance.DownloadFileAsStream(FullPath);
                }
            }

            return File.OpenRead(FullPath);
        }

        public override FileDescriptor GetFileDescriptor()
        {
            // Size and LastWriteTime reflect placeholder metadata, while creation and access times
            // still come from the local file.
            UpdateAttributesFromAds();
            return new FileDescriptor
            {
                FileName = Path.GetFileName(FullPath),
                FileSize = Size,
                CreationTime = FileInfo.CreationTime,
                LastAccessTime = FileInfo.LastAccessTime,
                LastWriteTime = Mtime,
                Attributes = System.IO.FileAttributes.Normal,
                ShowProgressDialog = true
            };
        }


        public override string GetDisplayNameEx(DisplayNameFlags flags)
        {
            // The address bar gets the full path; every other request gets the same name as the
            // item view.
            if (flags.HasFlag(DisplayNameFlags.SHGDN_FORADDRESSBAR))
            {
                return FullPath;
            }
            else
            {
                return GetDisplayName();
            }
        }

        public override void GetOverlayIcon(GetOverlayIconEventArgs e)
        {
            var overlayFile = IconOverlayPipeClient.Instance.GetItemStateInfo(FullPath).OverlayIcon;
            // An overlay is shown only when the pipe returns a path to an icon file that exists;
            // index 0 means the first icon in that file.
            if (string.IsNullOrEmpty(overlayFile) || !File.Exists(overlayFile))
            {
                e.OverlayIconType = OverlayIconType.None;
            }
            else
            {
                e.OverlayIconType = OverlayIconType.Individual;
                e.IconFile = overlayFile;
                e.IconIndex = 0;
            }
        }

        protected override SyncStatus GetSyncStatus()
        {
            var itemState = IconOverlayPipeClient.Instance.GetItemStateInfo(FullPath);
            // Pipe states are translated into shell sync states. A ready-without-offline item
            // counts as available offline only when its path is pinned.
            switch (itemState.ObjectState)
            {
                case IconItemState.STATE_FAILURE: return SyncStatus.SS_ERROR;
                case IconItemState.STATE_READY_WITHOUT_OFFLINE:
                    {
                        if (!ItemPinHelper.IsCurrentPathPinned(FullPath))
                            return SyncStatus.SS_OFFLINE_ONLY;
                        else
                            return SyncStatus.SS_AVAILABLE_OFFLINE;
                    }
                case IconItemState.STATE_UPLOADING:
                case IconItemState.STATE_DOWNLOADING:
                    return SyncStatus.SS_SYNCING;
                case IconItemState.STATE_NO_CACHE:
                    // With no cache, a non-placeholder maps to online-only and a placeholder to
                    // the natural state.
                    if (!NsSyncPlaceholder.IsPlaceholder(FullPath))
                        return SyncStatus.SS_ONLINE_ONLY;
                    return SyncStatus.SS_NATURAL;
                case IconItemState.STATE_PAUSED: return SyncStatus.SS_PAUSED;
                case IconItemState.STATE_READY: return SyncStatus.SS_NONE;
                case IconItemState.STATE_NONE: return SyncStatus.SS_NONE;
                default: return base.GetSyncStatus();
            }
        }

        public override int[] GetContentViewColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        public override int[] GetPreviewDetailsColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        public override int[]
            GetTileViewColumnIndices()
        {
            // The tile view leaves out column 0, the file name, because the tile already shows it.
            return new[] { 1, 2, 3, 4, 5 };
        }

        public override int[] GetXPTaskPaneColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        /// <summary>
        /// Each string is preceded by a marker byte 1 and written length-prefixed by BinaryWriter;
        /// anything reading this data must consume the same sequence in the same order.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write((byte)1);
            writer.Write(_sandboxName);
            writer.Write((byte)1);
            writer.Write(FullPath);
        }

        public override bool OnChangeName(ChangeNameEventArgs e)
        {
            // An empty name is refused before any file system work.
            if (String.IsNullOrEmpty(e.NewName))
            {
                return false;
            }

            try
            {
                var ext = Path.GetExtension(FullPath);
                var dir = Path.GetDirectoryName(FullPath);
                var newName = e.NewName;
                if (NsExtContext.Instance.HideFileExt)
                {
                    // The user edited a name without its extension, so the old extension is
                    // appended; "draft" for "report.txt" becomes "draft.txt".
                    newName += ext;
                }
                var newPath = Path.Combine(dir, newName);
                var newExt = Path.GetExtension(newPath);
                // The comparison ignores case, so "A.TXT" to "a.txt" moves without prompting,
                // while ".txt" to ".pdf" asks the user to confirm first.
                if (!ext.Equals(newExt, StringComparison.OrdinalIgnoreCase))
                {
                    if (MessageBox.Show(UiStrings.MESSAGE_BOX_TEXT_RENAME_CONFIRMATION,
                            UiStrings.MESSAGE_BOX_CAPTION_RENAME,
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        File.Move(FullPath, newPath);
                    }
                    else
                    {
                        // Declining the prompt leaves the file untouched and reports the rename as
                        // not done.
                        return false;
                    }
                }
                else
                {
                    File.Move(FullPath, newPath);
                }
                // FullPath is updated only after the move succeeds, so a failed move keeps the
                // item pointing at the old file.
                FullPath = newPath;
                NotifyUpdated();
                return true;
            }
            catch (Exception ex)
            {
                // Move failures, such as an existing target or an access error, are logged and
                // reported as false rather than thrown.
                Log.Warn(StringPool.ReadString(1440) + FullPath, ex);
                return false;
            }
        }


        #endregion

        #region Implementation of INsItem

        public override bool IsValid()
        {
            return File.Exists(FullPath);
        }

        /// <summary>
        /// Folders sort before files, because a file always compares greater than any folder and
        /// any non-file item.
        /// </summary>
        public override int CompareTo(NSEItem otherItem, ShellColumn column)
        {
            if (otherItem is NsFolderItem)
            {
                // File is Greater than any folder.
                return 1;
            }
            var file = otherItem as NsFileItem;
            if (file == null)
            {
                return 1;
            }

            switch (column.Index)
            {
                case 0:
                    return StringUtils.StrCmpLogicalW(FileName, file.FileName);
                case 2:
                    // Both items are refreshed so that placeholder sizes and times are compared
                    // with their remote values.
                    UpdateAttributesFromAds();
                    file.UpdateAttributesFromAds();
                    return Mtime.CompareTo(file.Mtime);
                case 3:
                    return StringUtils.StrCmpLogicalW(Type, file.Type);
                case 4:
                    UpdateAttributesFromAds();
                    file.UpdateAttributesFromAds();
                    return Size.CompareTo(file.Size);
                case 5:
                    return IsAvailableOffline.CompareTo(file.IsAvailableOffline);
            }

            // Column 1 and any unknown column treat the two files as equal.
            return 0;
        }

        #endregion

        public void UpdateAttributesFromAds()
        {
            // For a missing file the previous Size and Mtime values are kept unchanged.
            if (!FileInfo.Exists)
            {
                return;
            }
            Size = FileInfo.Length;
            Mtime = FileInfo.LastWriteTime;

            // Ordinary files stop here with their file system length and write time.
            if (!NsSyncPlaceholder.IsPlaceholder(FullPath))
            {
                return;
            }
            try
            {
                var placeholder = NsSyncPlaceholder.Read(FullPath);
                if (null != placeholder)
                {
                    Size = placeholder.OriginalFileSize;
                    var mTs = placeholder.CmdBean?.exAttr?.ModifiedTimeInSeconds;
                    // A missing or non-positive remote timestamp keeps the local write time.
                    if ((mTs != null) && (mTs > 0))
                    {
                        Mtime = DateTimeUtils.UnixEpochSecondsToLocalTime(mTs.Value);
                    }
                }
            }
            catch (Renlenia.Common.PlaceholderDataCorruptedException)
            {
                // Corrupted placeholder data is logged without the exception, and the file system
                // values set above remain in place.
                Log.Warn(StringPool.ReadString(1487) + FullPath);
            }
        }

        #region Implementation of object

        public override string ToString()
        {
            return FullPath;
        }
        #endregion
    }
}
