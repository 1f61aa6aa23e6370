/*
 * Presents one directory on disk as a browsable folder node in a shell namespace extension. It
 * lists the directory's subfolders and files as child nodes and supplies their columns, icons,
 * overlays and sync state. It builds the context menus and runs their verbs, either locally or
 * through the pipe clients. It handles drag and drop in both directions. Every child it creates
 * inherits the same sandbox name, and a node's identity round-trips through Serialize and
 * DeserializeChild as a header byte, the sandbox name, a kind marker and the full path. Operations
 * that change the disk first ask HasWriteCap, which reads the path's ACL over the pipe.
 */
#region

using App.Resources;
using log4net;
using LogicNP.EZNamespaceExtensions;
using LogicNP.EZNamespaceExtensions.PropertySystem;
using Microsoft.VisualBasic.FileIO;
using Renlenia.Common;
using Renlenia.Common.Helpers;
using Renlenia.Common.Utils;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Directory = Pri.LongPath.Directory;
using DirectoryInfo = Pri.LongPath.DirectoryInfo;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

#endregion

namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// A node keeps its path in a mutable field because a rename changes it in place. Name, Mtime
    /// and the DirectoryInfo are each filled lazily on first read and then reused.
    /// </summary>
    public class NsFolderItem : NSEFolder
    {
        /// <summary>
        /// DeserializeChild checks the first byte against this value and returns null for anything
        /// else, so both methods must keep using the same header.
        /// </summary>
        private const byte SerializationHeader = 1;
        /// <summary>
        /// Serialize writes this marker for folders. DeserializeChild treats a marker &lt;= 0 as a
        /// folder; since the marker is an unsigned byte, that means exactly 0, and every other
        /// value is read back as an NsFileItem.
        /// </summary>
        private const byte FolderChildMarker = 0;
        private const int PermanentDeleteMask = 0x10000000;
        /// <summary>
        /// The values 4 and 8 are the Windows MK_SHIFT and MK_CONTROL bits of a drag's key state.
        /// With both Ctrl and Shift held the state has 12 set, which DoDragEnterAndDragOver treats
        /// as a link.
        /// </summary>
        private const int KeyStateShift = 4;
        private const int KeyStateControl = 8;

        private static readonly ILog log = LogManager.GetLogger(typeof(NsFolderItem));
        /// <summary>
        /// This name is handed unchanged to every child item this folder creates and is written
        /// into the serialized form.
        /// </summary>
        private readonly string _sandboxName;
        /// <summary>
        /// This stays null until the _directory property first needs it. After that the same
        /// instance is reused.
        /// </summary>
        private DirectoryInfo _directoryInfo;
        /// <summary>
        /// DateTime.MinValue means the time has not been read yet. The Mtime getter replaces it
        /// with the directory's LastWriteTime on first access.
        /// </summary>
        private DateTime _mtime = DateTime.MinValue;
        private string _name;
        /// <summary>
        /// These three paths are never written here. AddBackgroundMenuItem offers each extra "New"
        /// entry only while its file exists, and CreateNewDocFileInHereVerb copies that file's
        /// bytes into the new document.
        /// </summary>
        private static readonly string _nglWordCacheFile = Path.Combine(DirectoryUtils.SHELL_NEW_DIR, "ngmcache");
        private static readonly string _nglExcelCacheFile = Path.Combine(DirectoryUtils.SHELL_NEW_DIR, "nolcache");
        private static readonly string _nglPPTCacheFile = Path.Combine(DirectoryUtils.SHELL_NEW_DIR, "nbmxcache");

        /// <summary>
        /// GetColumnValueEx and CompareTo switch on column indexes 0 to 5, which follow the order
        /// of these six entries. Reordering or inserting a column changes which value each index
        /// produces.
        /// </summary>
        private static readonly ShellColumn[] _columns =
        {
            new ShellColumn(UiStrings.COLUMN_NAME)
            {
                FormatIdentifier = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"),
                PropertyIdentifier = 10,
                Width = 50
            },
            new ShellColumn(UiStrings.COLUMN_STATUS)
            {
                FormatIdentifier = NsPropertyConstants.NsSycnStateFormatId,
                PropertyIdentifier = 101,
                Width = 10
            },
            new ShellColumn(UiStrings.COLUMN_DATA_MODIFIED)
            {
                FormatIdentifier = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"),
                PropertyIdentifier = 14,
                Width = 15
            },
            new ShellColumn(UiStrings.COLUMN_TYPE)
            {
                FormatIdentifier = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"),
                PropertyIdentifier = 4,
                Width =  20
            },
            new ShellColumn(UiStrings.COLUMN_SIZE)
            {
                FormatIdentifier = new Guid("B725F130-47EF-101A-A5F1-02608C9EEBAC"),
                PropertyIdentifier = 12,
                Width = 10,
            },
            new ShellColumn(UiStrings.COLUMN_AVAILABILITY)
            {
                Width = 15
            }
        };

        /// <summary>
        /// This holds the last non-empty selection, filled by OnSelectionChanged.
        /// OnCommonDialogOKButtonClicked reads it when an open dialog's OK is pressed.
        /// </summary>
        private readonly List<NSEItem> _selectedItems = new List<NSEItem>();
        private string _fullPath;

        /// <summary>
        /// The constructor only stores its arguments. The path is not checked, and the disk is
        /// first touched when Name, Mtime, IsValid or the children are read.
        /// </summary>
        public NsFolderItem(string sandboxName, string fullPath)
        {
            _sandboxName = sandboxName;
            _fullPath = fullPath;
        }

        /// <summary>
        /// The name is derived from the last path segment on first read; for example, "C:\M\Docs"
        /// gives "Docs". OnChangeName sets it directly after a rename. A path whose file name is
        /// empty, such as a drive root, is derived again on every read.
        /// </summary>
        public string Name
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = Path.GetFileName(FullPath);
                }
                return _name;
            }
            protected set { _name = value; }
        }

        /// <summary>
        /// The DirectoryInfo is built from FullPath on first use and then cached. It backs Mtime
        /// and GetFileDescriptor.
        /// </summary>
        private DirectoryInfo _directory
        {
            get
            {
                if (_directoryInfo == null)
                {
                    _directoryInfo = new DirectoryInfo(FullPath);
                }
                return _directoryInfo;
            }
        }

        public string FullPath
        {
            get { return _fullPath; }
            protected set { _fullPath = value; }
        }

        /// <summary>
        /// The time is read once and then cached, so a later change to the directory's write time
        /// on disk is not picked up by this node.
        /// </summary>
        public DateTime Mtime
        {
            get
            {
                if (_mtime == DateTime.MinValue)
                {
                    _mtime = _directory.LastWriteTime;
                }
                return _mtime;
            }
            protected set { _mtime = value; }
        }

        public static ShellColumn[] Columns
        {
            get { return _columns; }
        }

        /// <summary>
        /// This fills the data object for items dragged or copied out of this folder. The private
        /// item-path format is always set. The standard FileDrop format is added only when the
        /// selection is purely non-placeholder files.
        /// </summary>
        public override void GetDataObject(GetDataObjectEventArgs e)
        {
            // An empty selection returns before anything is written to the data object.
            if (e.Children.Length == 0)
            {
                return;
            }
            var noneAreFolders = true;
            var allAreFileNotPlaceholder = true;
            var items = new string[e.Children.Length];
            // Any child that is neither an NsFolderItem nor an NsFileItem leaves a null entry at
            // its index in items.
            for (var i = 0; i < e.Children.Length; i++)
            {
                if (e.Children[i] is NsFolderItem)
                {
                    var folderItem = (NsFolderItem)e.Children[i];
                    items[i] = folderItem.FullPath;
                    noneAreFolders = false;
                }
                else if (e.Children[i] is NsFileItem)
                {
                    var fileItem = (NsFileItem)e.Children[i];
                    items[i] = fileItem.FullPath;

                    if (NsSyncPlaceholder.IsPlaceholder(fileItem.FullPath))
                    {
                        allAreFileNotPlaceholder = false;
                    }
                }
            }
            e.DataObject.SetData(UiStrings.NsDataFormatItemPath, items);
            // For example, two files where one is a placeholder set only the item-path format and
            // show the prompt. A folder anywhere in the selection suppresses FileDrop but raises
            // no prompt.
            if (noneAreFolders && allAreFileNotPlaceholder)
            {
                e.DataObject.SetData(DataFormats.FileDrop, items);
            }

            if (!allAreFileNotPlaceholder)
            {
                NsExtPipeClient.Instance.ShowDragDropPrompt();
            }

            // The copy effect is the preferred effect offered to drop targets, whatever the
            // selection contains.
            e.DataObject.SetHasFileData();
            e.DataObject.PreferredDropEffect = DragDropEffects.Copy;
        }

        public override void GetIconFileAndIndex(GetIconFileAndIndexEventArgs e)
        {
            e.IconExtractMode = IconExtractMode.Shell32LargeIconIndex;
            e.IconFile = Environment.SystemDirectory;
        }

        /// <summary>
        /// Storage, folder and edit capabilities are reported for every folder. Only the
        /// HasSubfolder and Ghosted bits vary.
        /// </summary>
        public override NSEItemAttributes GetAttributes(NSEItemAttributes requested)
        {
            NSEItemAttributes flags = NSEItemAttributes.Filesystem
                | NSEItemAttributes.Folder
                | NSEItemAttributes.FileSystemAncestor
                | NSEItemAttributes.Browsable;
            // HasSubfolder is echoed back whenever the caller asks for it, without looking at the
            // disk. Every folder therefore claims to have subfolders when that bit is requested.
            if ((requested & NSEItemAttributes.HasSubfolder) != 0)
            {
                flags |= NSEItemAttributes.HasSubfolder;
            }
            flags |= NSEItemAttributes.CanRename
                | NSEItemAttributes.CanDelete
                | NSEItemAttributes.CanCopy
                | NSEItemAttributes.CanMove
                | NSEItemAttributes.CanLink
                | NSEItemAttributes.DropTarget
                | NSEItemAttributes.Storage;

            // A folder inside the mirror is drawn ghosted unless ItemPinHelper reports its path as
            // pinned. Folders outside the mirror are never ghosted.
            if (MirrorHelper.IsPathInMirror(FullPath))
            {
                if (!ItemPinHelper.IsCurrentPathPinned(FullPath))
                {
                    flags = flags | NSEItemAttributes.Ghosted;
                }
            }

            return flags;
        }

        public override ShellColumn[] GetColumns()
        {
            return Columns;
        }

        public override string GetInfoTip()
        {
            return Name;
        }

        /// <summary>
        /// This returns true when the column is handled and false to leave the cell empty. Index 4
        /// (size) and any index beyond 5 return false, so folders show no size.
        /// </summary>
        public override bool GetColumnValueEx(ref VARIANT value, ShellColumn column)
        {
            switch (column.Index)
            {
                case 0:
                    value.SetValue(Name);
                    return true;

                case 1:
                    return true;

                case 2:
                    // The caller's variant type picks the form. A BSTR request gets the local time
                    // formatted as a string by the current culture, and any other request gets the
                    // DateTime value itself.
                    if (value.vt == PropertyType.VT_BSTR)
                    {
                        value.SetValue(Mtime.ToLocalTime().ToString());
                    }
                    else
                    {
                        value.SetValue(Mtime.ToLocalTime());
                    }
                    return true;

                case 3:
                    value.SetValue(UiStrings.TYPE_FOLDER);
                    return true;

                case 4:
                    return false;

                case 5:
                    // The availability column shows the same online-only text for every folder,
                    // whatever its pin or sync state.
                    value.SetValue(UiStrings.COLUMN_VALUE_ONLINE_ONLY);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Subfolders are listed before files, and each listing reads the disk fresh with no cache.
        /// An exception from listing the directory propagates to the caller.
        /// </summary>
        public override IEnumerable GetChildren(GetChildrenEventArgs e)
        {
            // The refresher is started on every enumeration, before the directory is read.
            NamespaceRefresher.Instance.EnsureStarted();

            var items = new ArrayList();
            foreach (var subdir in Directory.GetDirectories(FullPath))
            {
                // The Folders flag is tested per entry. When only files are requested, the
                // directory listing still runs but adds nothing.
                if ((e.ChildrenType & NSEChildrenType.Folders) != 0)
                {
                    var folder = new NsFolderItem(_sandboxName, subdir);
                    items.Add(folder);
                }
            }

            foreach (var file in Directory.GetFiles(FullPath))
            {
                if ((e.ChildrenType & NSEChildrenType.FolderItems) != 0)
                {
                    // Files whose names begin with the internal prefix are hidden from the view.
                    // The test is a case-sensitive StartsWith on the file name alone.
                    if (Path.GetFileName(file).StartsWith(UiStrings.INTERNAL_FILE_PREFIX))
                    {
                        continue;
                    }
                    var fileItem = new NsFileItem(_sandboxName, file);
                    items.Add(fileItem);
                }
            }
            return items;
        }

        public override FileDescriptor GetFileDescriptor()
        {
            // The descriptor carries the directory's three timestamps and marks the entry as a
            // directory.
            return new FileDescriptor
                {
                    FileName = Name,
                    CreationTime = _directory.CreationTime,
                    LastAccessTime = _directory.LastAccessTime,
                    LastWriteTime = _directory.LastWriteTime,
                    Attributes = System.IO.FileAttributes.Directory | System.IO.FileAttributes.Normal
                };
        }

        public override void GetOverlayIcon(GetOverlayIconEventArgs e)
        {
            // The overlay path comes from the pipe's state record for this path. An empty path, or
            // one naming no existing file, results in no overlay instead of a broken icon.
            var icon = IconOverlayPipeClient.Instance.GetItemStateInfo(FullPath).OverlayIcon;
            if (string.IsNullOrEmpty(icon) || !File.Exists(icon))
            {
                e.OverlayIconType = OverlayIconType.None;
                return;
            }
            e.OverlayIconType = OverlayIconType.File;
            e.IconFile = icon;
        }

        /// <summary>
        /// This maps the pipe's object state to a sync status. Conflict and Preparing depend on
        /// whether the path is pinned: a pinned conflict shows Pinned, and a pinned Preparing shows
        /// ReadyToSync. Any state not listed falls through to the base implementation.
        /// </summary>
        protected override SyncStatus GetSyncStatus()
        {
            switch (IconOverlayPipeClient.Instance.GetItemStateInfo(FullPath).ObjectState)
            {
                case ObjectState.OS_NewUnprepared:
                    return SyncStatus.Syncing;

                case ObjectState.OS_Conflict:
                    if (!ItemPinHelper.IsCurrentPathPinned(FullPath))
                    {
                        return SyncStatus.Conflicted;
                    }
                    return SyncStatus.Pinned;

                case ObjectState.OS_NewConflict:
                case ObjectState.OS_Fatal:
                    return SyncStatus.Error;

                case ObjectState.OS_Preparing:
                    if (!ItemPinHelper.IsCurrentPathPinned(FullPath))
                    {
                        return SyncStatus.Queued;
                    }
                    return SyncStatus.ReadyToSync;

                case ObjectState.OS_Packing:
                    return SyncStatus.Compressing;

                case ObjectState.OS_Synced:
                    return SyncStatus.None;

                case ObjectState.OS_Unknown:
                    return SyncStatus.None;
            }
            return base.GetSyncStatus();
        }

        public override string GetDisplayName()
        {
            return Name;
        }

        /// <summary>
        /// The tests run in order. Address-bar parsing gets the mirror-relative path, any other
        /// parsing request not marked in-folder gets the absolute path, and everything else gets
        /// the plain name. Address bar plus parsing therefore wins even when in-folder is absent.
        /// </summary>
        public override string GetDisplayNameEx(DisplayNameFlags flags)
        {
            if ((flags & DisplayNameFlags.SHGDN_FORADDRESSBAR) != 0 && (flags & DisplayNameFlags.SHGDN_FORPARSING) != 0)
            {
                return MirrorHelper.ToRelativePath(FullPath);
            }
            if ((flags & DisplayNameFlags.SHGDN_INFOLDER) == 0 && (flags & DisplayNameFlags.SHGDN_FORPARSING) != 0)
            {
                return FullPath;
            }
            return GetDisplayName();
        }

        /// <summary>
        /// When AssumeChildExists is set, a file item is returned without checking the disk.
        /// Otherwise a file at the combined path is preferred over a directory of the same name,
        /// and a missing path gives null.
        /// </summary>
        public override NSEItem GetChildFromDisplayName(GetChildFromDisplayNameEventArgs e)
        {
            if (string.IsNullOrEmpty(e.DisplayName))
            {
                return null;
            }

            var newPath = Path.Combine(FullPath, e.DisplayName);

            // No disk access happens on this branch, so the returned item is an NsFileItem whether
            // or not the name is a directory.
            if (e.AssumeChildExists)
            {
                return new NsFileItem(_sandboxName, newPath);
            }
            if (File.Exists(newPath))
            {
                return new NsFileItem(_sandboxName, newPath);
            }
            if (Directory.Exists(newPath))
            {
                return new NsFolderItem(_sandboxName, newPath);
            }
            return null;
        }

        //Setting preferred layout
        public override int[] GetContentViewColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        public override int[] GetPreviewDetailsColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        public override int[] GetTileViewColumnIndices()
        {
            // The tile view omits column 0, the name, and starts from the status column.
            return new[] { 1, 2, 3, 4, 5 };
        }

        public override int[] GetXPTaskPaneColumnIndices()
        {
            return new[] { 0, 1, 2, 3, 4, 5 };
        }

        /// <summary>
        /// The layout is header byte 1, the sandbox name as a BinaryWriter length-prefixed string,
        /// marker byte 0, then the path. For example, sandbox "S" and path "C:\M\A" write 1, "S",
        /// 0, "C:\M\A", and DeserializeChild reads the same four fields back in this order.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(SerializationHeader);
            writer.Write(_sandboxName);
            writer.Write(FolderChildMarker);
            writer.Write(FullPath);
        }

        /// <summary>
        /// Items are rebuilt from bytes written by Serialize. The marker picks the item type, and
        /// the stored sandbox name is used rather than this folder's own.
        /// </summary>
        public override NSEItem DeserializeChild(BinaryReader reader)
        {
            var itemId = reader.ReadByte();
            if (itemId != SerializationHeader)
            {
                // pidl corrupted
                return null;
            }
            var sandboxName = reader.ReadString();
            var childIdentifier = reader.ReadByte();
            var path = reader.ReadString();
            // Any marker other than 0 produces an NsFileItem.
            if (childIdentifier <= FolderChildMarker)
            {
                return new NsFolderItem(sandboxName, path);
            }
            return new NsFileItem(sandboxName, path);
        }

        /// <summary>
        /// This renames the directory within its current parent and then updates FullPath and Name.
        /// The view is refreshed and the node notified on success and on failure, so the display is
        /// redrawn from the disk either way.
        /// </summary>
        public override bool OnChangeName(ChangeNameEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewName))
            {
                return false;
            }
            try
            {
                // The new name is joined to the current parent directory, so a rename never moves
                // the folder to another parent.
                var newPath = Path.Combine(Path.GetDirectoryName(FullPath), e.NewName);
                Directory.Move(FullPath, newPath);
                FullPath = newPath;
                Name = e.NewName;
                RefreshView();
                NotifyUpdated();
                return true;
            }
            catch (Exception ex)
            {
                log.Warn("无法render文件夹: " + FullPath, ex);
                RefreshView();
                NotifyUpdated();
                return false;
            }
        }

        /// <summary>
        /// This deletes the selected children after a write check on this folder and a
        /// confirmation. Each child is removed from disk and then from the namespace.
        /// </summary>
        public override bool OnDelete(ExecuteMenuitemsEventArgs e)
        {
            if (e.Children.Length == 0)
            {
                return false;
            }

            // The check applies to this folder, the parent of the selection. If it fails, the user
            // is shown a message and nothing is deleted.
            if (!HasWriteCap(true))
            {
                return false;
            }

            // The CMIC_MASK_SHIFT_DOWN bit (0x10000000, Shift held) chooses a permanent delete over
            // the recycle bin; without it the item goes to the recycle bin.
            var permanentDelete = ((int)e.Mask & PermanentDeleteMask) > 0;

            DialogResult res;

            // Several items get one count-based confirmation. A single item gets a file- or
            // folder-specific text and caption, followed by its display name.
            if (e.Children.Length > 1)
            {
                res = MessageBox.Show(
                    string.Format(UiStrings.MESSAGE_BOX_TEXT_DELETE_MULTIPLE_ITEMS, e.Children.Length),
                    UiStrings.MESSAGE_BOX_CAPTION_DELETE_MULTIPLE_ITEMS,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation);
            }
            else
            {
                var message = e.Children[0] is NsFileItem
                    ? UiStrings.MESSAGE_BOX_TEXT_DELETE_SINGLE_FILE + Environment.NewLine + Environment.NewLine +
                      e.Children[0].GetDisplayName()
                    : UiStrings.MESSAGE_BOX_TEXT_DELETE_SINGLE_FOLDER + Environment.NewLine + Environment.NewLine +
                      e.Children[0].GetDisplayName();

                var title = e.Children[0] is NsFileItem
                    ? UiStrings.MESSAGE_BOX_CAPTION_DELETE_FILE
                    : UiStrings.MESSAGE_BOX_CAPTION_DELETE_FOLDER;

                res = MessageBox.Show(
                    message,
                    title,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);
            }

            // Only an explicit Yes continues. No, or closing the box, leaves everything in place.
            if (res != DialogResult.Yes)
            {
                return false;
            }

            try
            {
                foreach (var child in e.Children)
                {
                    var fileItem = child as NsFileItem;
                    if (fileItem != null)
                    {
                        if (permanentDelete)
                        {
                            log.Info("要求删除文件: " + fileItem.FullPath);
                            File.Delete(fileItem.FullPath);
                        }
                        else
                        {
                            log.Info("要求回收文件: " + fileItem.FullPath + " 到 回收站");
                            Shell32Utils.SendToRecycleBinSilently(fileItem.FullPath);
                        }
                        // Delete on the node runs only after the disk removal returns. A removal
                        // that throws skips it, and the node stays in the view.
                        fileItem.Delete();
                    }
                    else
                    {
                        var folderItem = child as NsFolderItem;
                        if (folderItem != null)
                        {
                            // Each folder child is checked for write access on its own path, with
                            // a prompt. A denied folder is skipped and the loop moves on to the
                            // next child.
                            if (folderItem.HasWriteCap(true))
                            {
                                if (permanentDelete)
                                {
                                    log.Info("要求删除文件夹: " + folderItem.FullPath);
                                    Directory.Delete(folderItem.FullPath, true);
                                }
                                else
                                {
                                    log.Info("要求回收文件夹: " + folderItem.FullPath + " 到 回收站");
                                    Shell32Utils.SendToRecycleBinSilently(folderItem.FullPath);
                                }
                                folderItem.Delete();
                            }
                        }
                    }
                }
                RefreshView();
                return true;
            }
            catch (Exception ex)
            {
                // An exception ends the whole loop. Children removed before it stay removed, the
                // rest are untouched, and the method reports false.
                log.Warn(UiStrings.DELETE_FAIL, ex);
                RefreshView();
                return false;
            }
        }

        /// <summary>
        /// Only a single selection is opened. A folder casts to null, so
        /// OpenOrDownloadFilesOrFolders returns at once, yet the method still reports true.
        /// </summary>
        public override bool OnOpen(ExecuteMenuitemsEventArgs e)
        {
            if (e.Children.Length != 1)
            {
                return false;
            }

            var file = e.Children[0] as NsFileItem;
            OpenOrDownloadFilesOrFolders(file, FileOpenType.AskUserToChoose, false);
            return true;
        }

        /// <summary>
        /// An empty selection leaves the previous snapshot in place. Clearing the selection does
        /// not empty _selectedItems.
        /// </summary>
        public override void OnSelectionChanged()
        {
            if (GetSelectedItemCount() > 0)
            {
                _selectedItems.Clear();
                _selectedItems.AddRange(GetSelectedItems());
            }
        }

        /// <summary>
        /// This acts only when the folder is hosted in an open dialog. Placeholder files are
        /// fetched locally before the dialog returns, and folders are handed to the pipe with the
        /// flag false, while the context-menu download passes true.
        /// </summary>
        public override void OnCommonDialogOKButtonClicked(
            CommonDialogOKButtonClickedEventArgs e)
        {
            if (HostType == CommonDialogType.OPENDIALOG)
            {
                foreach (var child in _selectedItems)
                {
                    var f = child as NsFileItem;
                    if (f != null)
                    {
                        if (NsSyncPlaceholder.IsPlaceholder(f.FullPath))
                        {
                            // The attributes are refreshed right before the download so the
                            // FileDownloader receives the current Size.
                            f.UpdateAttributesFromAds();

                            var downloader = new FileDownloader(f.FullPath, f.Size);
                            // A failed start is only logged. The dialog still completes, and the
                            // file remains a placeholder.
                            if (!downloader.Start())
                            {
                                log.Info("可以再次尝试: " + f.FullPath);
                            }
                        }
                    }
                    var folderItem = child as NsFolderItem;
                    if (folderItem != null)
                    {
                        NsExtPipeClient.Instance.DownloadPlaceholderFolder(folderItem.FullPath, false);
                    }
                }
            }
        }

        /// <summary>
        /// This runs after items dragged out of this folder were dropped elsewhere. It removes the
        /// sources only when the data object says the source should be deleted and the drop was
        /// valid, which is the case for a completed move.
        /// </summary>
        public override void OnExternalDrop(NSEDragEventArgs e)
        {
            if (e.Data.ShouldDeleteSource())
            {
                if (e.Data.DidValidDrop())
                {
                    // HasWriteCap is called without notifyUser here, so a missing permission
                    // silently skips all deletions.
                    if (!HasWriteCap())
                    {
                        return;
                    }
                    // A drop onto the recycle bin sends the sources there. Any other move target
                    // deletes them permanently.
                    var deleteToRecycleBinIfPossible = e.Data.IsDropTargetRecycleBin();
                    foreach (var child in e.Data.Children)
                    {
                        var c = child as NsFileItem;
                        if (c != null)
                        {
                            var path = c.FullPath;
                            // Each item has its own try, so one failure is logged and the loop
                            // continues with the next item. A source already gone from disk is
                            // skipped without calling Delete.
                            try
                            {
                                if (File.Exists(path))
                                {
                                    if (deleteToRecycleBinIfPossible)
                                    {
                                        log.Info("删除文件: " + path + " 到 回收站 ");
                                        Shell32Utils.SendToRecycleBinSilently(path);
                                    }
                                    else
                                    {
                                        log.Info("删除文件: " + path + " ");
                                        File.Delete(path);
                                    }
                                    c.Delete();
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Warn("删除文件失败: " + path, ex);
                            }
                        }
                        else
                        {
                            var folderItem = child as NsFolderItem;
                            if (folderItem != null)
                            {
                                // Each folder also needs write access on its own path. A denied
                                // folder is left in place without a message.
                                if (folderItem.HasWriteCap())
                                {
                                    var path = folderItem.FullPath;
                                    try
                                    {
                                        if (Directory.Exists(path))
                                        {
                                            if (deleteToRecycleBinIfPossible)
                                            {
                                                log.Info("回收文件夹: " + path + " 到 回收站 ");
                                                Shell32Utils.SendToRecycleBinSilently(path);
                                            }
                                            else
                                            {
                                                log.Info("删除文件夹: " + path + " ");
                                                Directory.Delete(path, true);
                                            }
                                            folderItem.Delete();
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        log.Warn("删除文件夹失败: " + path, ex);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public override void DragOver(NSEDragEventArgs e)
        {
            DoDragEnterAndDragOver(e);
        }

        public override void DragEnter(NSEDragEventArgs e)
        {
            DoDragEnterAndDragOver(e);
        }

        /// <summary>
        /// DragEnter and DragOver share this logic, so the effect is recomputed on every mouse move
        /// as keys change.
        /// </summary>
        private void DoDragEnterAndDragOver(NSEDragEventArgs e)
        {
            e.Data.EnableAsyncMode(true);

            var isFromOtherMirrorFolder = IsDragFromOtherMirrorFolder(e);

            // Ctrl+Shift always links, before the mirror test is consulted.
            if ((e.KeyState & KeyStateControl) > 0 && (e.KeyState & KeyStateShift) > 0)
            {
                e.Data.PreferredDropEffect = DragDropEffects.Link;
                e.Effect = DragDropEffects.Link;
                return;
            }

            // Shift inverts the default effect. By default a drag from another mirror folder
            // moves, and a drag from outside the mirror or from this same folder copies; with
            // Shift held these become copy and move respectively.
            if ((e.KeyState & KeyStateShift) > 0)
            {
                var ef = (isFromOtherMirrorFolder ? DragDropEffects.Copy : DragDropEffects.Move);
                e.Data.PreferredDropEffect = ef;
                e.Effect = ef;
            }
            else
            {
                var ef = (isFromOtherMirrorFolder ? DragDropEffects.Move : DragDropEffects.Copy);
                e.Data.PreferredDropEffect = ef;
                e.Effect = ef;
            }
        }

        /// <summary>
        /// True only when the first dragged path is inside the mirror and its parent is not this
        /// folder. Only the first path is looked at; the others are assumed to match it.
        /// </summary>
        private bool IsDragFromOtherMirrorFolder(NSEDragEventArgs e)
        {
            var paths = GetPathsFromNSEDragEventArgs(e);
            if (paths != null && paths.Length > 0)
            {
                var path = paths[0];
                if (MirrorHelper.IsPathInMirror(path))
                {
                    var folder = Path.GetDirectoryName(path);
                    return !FullPath.Equals(folder, StringComparison.Ordinal);
                }
            }
            return false;
        }

        /// <summary>
        /// The private item-path format is preferred over FileDrop. Data in either format that is
        /// not a string array yields null, which the callers treat as nothing to drop.
        /// </summary>
        private string[] GetPathsFromNSEDragEventArgs(NSEDragEventArgs e)
        {
            string[] paths = null;
            if (e.Data.GetDataPresent(UiStrings.NsDataFormatItemPath) || e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                paths = e.Data.GetData(UiStrings.NsDataFormatItemPath) as string[] ??
                        e.Data.GetData(DataFormats.FileDrop) as string[];
            }
            return paths;
        }

        /// <summary>
        /// This copies or moves each dropped path into this folder. File paths from this extension
        /// or from a FileDrop are handled first; otherwise, virtual file contents with descriptors
        /// are written out. The view is refreshed at the end unless an early return stops the drop.
        /// </summary>
        public override void DragDrop(NSEDragEventArgs e)
        {
            // The write check targets this folder, the destination, with a prompt shown if it
            // fails.
            if (!HasWriteCap(true))
            {
                return;
            }
            if (e.Data.GetDataPresent(UiStrings.NsDataFormatItemPath) || e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                var paths = e.Data.GetData(UiStrings.NsDataFormatItemPath) as string[] ??
                            e.Data.GetData(DataFormats.FileDrop) as string[];
                if (paths == null)
                {
                    return;
                }
                // e.Effect holds the value chosen in DoDragEnterAndDragOver, so the keys held
                // during the drag decide between move and copy here.
                var performMove = e.Effect == DragDropEffects.Move;
                foreach (var sourcePath in paths)
                {
                    if (!string.IsNullOrEmpty(sourcePath))
                    {
                        var newName = Path.GetFileName(sourcePath);
                        var newDest = Path.Combine(FullPath, newName);

                        if ((File.GetAttributes(sourcePath) & System.IO.FileAttributes.Directory) != 0)
                        {
                            // A sandbox root may not be copied or moved in. The method returns at
                            // once, so later paths in the same drop are not processed and the view
                            // is not refreshed.
                            if (NsExtContext.Instance.IsPathASandboxRoot(sourcePath))
                            {
                                MessageBox.Show(
                                    UiStrings.CANNOT_COPY_SANDBOX_ROOT_TO_THIS_LOCATION, UiStrings.MESSAGE_BOX_ERROR, MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
                                return;
                            }

                            try
                            {
                                // A folder dropped onto its own parent has newDest equal to its
                                // source path; the comparison is ordinal and case-sensitive. A
                                // move then does nothing and returns. A copy gets the folder name
                                // plus COPY_NAME_COUNTER_PART, made unique by
                                // GetUniqueNewFolderPath.
                                if (Directory.Exists(newDest) && sourcePath.Equals(newDest))
                                {
                                    if (performMove)
                                    {
                                        return;
                                    }
                                    var copyFileName = Path.GetFileName(newDest) +
                                                       UiStrings.COPY_NAME_COUNTER_PART;
                                    var newDestTarget = Path.Combine(FullPath, copyFileName);
                                    log.Info("复制文件夹: " + sourcePath + " ");
                                    // AllDialogs lets the system show progress and conflict
                                    // dialogs. ThrowException turns a user cancel into an
                                    // OperationCanceledException, which the first catch below
                                    // turns into a quiet return.
                                    FileSystem.CopyDirectory(sourcePath,
                                        DirectoryUtils.GetUniqueNewFolderPath(newDestTarget),
                                        UIOption.AllDialogs, UICancelOption.ThrowException);
                                }
                                else if (performMove)
                                {
                                    log.Info("移动文件夹: " + sourcePath + " 到 " + newDest + " ");
                                    FileSystem.MoveDirectory(sourcePath, newDest, UIOption.AllDialogs,
                                        UICancelOption.ThrowException);
                                }
                                else
                                {
                                    log.Info("复制文件夹: " + sourcePath + " 到 " + newDest + " ");
                                    FileSystem.CopyDirectory(sourcePath, newDest, UIOption.AllDialogs,
                                        UICancelOption.ThrowException);
                                }
                            }
                            catch (OperationCanceledException ex)
                            {
                                log.Info("用户取消了复制或者移动操作", ex);
                                return;
                            }
                            catch (PathTooLongException)
                            {
                                if (performMove)
                                {
                                    log.Info("移动文件夹: " + sourcePath + " 到 " + newDest + " ");
                                    IOUtils.MoveDirectory(sourcePath, newDest);
                                }
                                else
                                {
                                    log.Info("复制文件夹: " + sourcePath + " 到 " + newDest + " ");
                                    IOUtils.RecursiveDirectoryCopy(sourcePath, newDest);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Warn("无法复制或者移动文件夹: " + sourcePath + " 到 " + newDest, ex);
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                // For a file dropped onto its own folder, the copy name keeps the
                                // extension. For example, "report.docx" becomes "report", then
                                // COPY_NAME_COUNTER_PART, then ".docx", before
                                // GetUniqueNewFilePath makes it unique.
                                if (File.Exists(newDest) && sourcePath.Equals(newDest))
                                {
                                    if (performMove)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        var newCopyFileName =
                                            Path.GetFileNameWithoutExtension(newDest) + UiStrings.COPY_NAME_COUNTER_PART +
                                            Path.GetExtension(newDest);
                                        var newCopyDest = Path.Combine(FullPath, newCopyFileName);
                                        log.Info("复制文件: " + sourcePath + " ");
                                        FileSystem.CopyFile(sourcePath,
                                            DirectoryUtils.GetUniqueNewFilePath(newCopyDest),
                                            UIOption.AllDialogs, UICancelOption.ThrowException);
                                    }
                                }
                                else if (performMove)
                                {
                                    log.Info("移动文件: " + sourcePath + " 到 " + newDest + " ");
                                    FileSystem.MoveFile(sourcePath, newDest, UIOption.AllDialogs, UICancelOption.ThrowException);
                                }
                                else
                                {
                                    log.Info("复制文件: " + sourcePath + " 到 " + newDest + " ");
                                    FileSystem.CopyFile(sourcePath, newDest, UIOption.AllDialogs, UICancelOption.ThrowException);
                                }
                            }
                            catch (OperationCanceledException ex)
                            {
                                log.Info("用户取消了复制或者移动操作", ex);
                                return;
                            }
                            catch (PathTooLongException)
                            {
                                if (performMove)
                                {
                                    log.Info("移动文件: " + sourcePath + " 到 " + newDest + " ");
                                    File.Move(sourcePath, newDest);
                                }
                                else
                                {
                                    log.Info("复制文件: " + sourcePath + " 到 " + newDest + " ");
                                    // This fallback copy overwrites any existing file at newDest,
                                    // with no conflict dialog.
                                    File.Copy(sourcePath, newDest, true);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Warn("复制或者移动文件失败: " + sourcePath + " 到 " + newDest, ex);
                                return;
                            }
                        }
                    }
                }
                // The performed effect is reported back to the drag source. PasteSucceded is also
                // set only when the source preferred a move.
                e.Data.PerformedDropEffect = e.Effect;

                if (e.Data.PreferredDropEffect == DragDropEffects.Move)
                {
                    e.Data.PasteSucceded = e.Effect;
                }
            }
            else if (e.Data.GetDataPresent(UiStrings.NsFileContents))
            {
                if (e.Data.GetDataPresent(UiStrings.NsFileDescriptor))
                {
                    var filedescriptors = e.Data.GetFileDescriptors();
                    for (var i = 0; i < filedescriptors.Length; i++)
                    {
                        var name = filedescriptors[i].FileName;
                        if (string.IsNullOrEmpty(name))
                        {
                            continue;
                        }
                        var dest = Path.Combine(FullPath, name);
                        // A descriptor name that resolves outside this folder, such as one
                        // containing "..", is logged and skipped, and no file is written for it.
                        if (!IsPathInsideFolder(dest))
                        {
                            log.Warn("目标路径不在当前文件夹内: " + name);
                            continue;
                        }
                        var content = e.Data.GetFileContent(i);
                        Stream stream = null;
                        // Content arrives either as a managed Stream or as an IntPtr storage that
                        // the library converts to a stream. Any other content type gives null, and
                        // that entry is skipped.
                        if (content is Stream)
                        {
                            stream = (Stream)content;
                        }
                        else if (content is IntPtr)
                        {
                            stream = LogicNP.EZNamespaceExtensions.Utils.GetStreamFromStorage((IntPtr)content);
                        }
                        if (stream != null)
                        {
                            // The stream is first written to a temp file under a random folder
                            // name, so the file keeps its final name while different drops never
                            // collide in the temp area.
                            var innerWrap = Path.Combine(
                                    Path.Combine(DirectoryUtils.PATH_APP_TEMP, Path.GetRandomFileName())
                                    , name);
                            DirectoryUtils.PrepareEnvironmentForCreatingFile(innerWrap);
                            try
                            {
                                using (var stream1 = File.Create(innerWrap))
                                {
                                    IOUtils.StreamCopy(stream, stream1);
                                }

                                // DoNothing means a user cancel simply leaves the file in temp,
                                // where the finally block deletes it.
                                FileSystem.MoveFile(innerWrap, dest, UIOption.AllDialogs, UICancelOption.DoNothing);
                            }
                            catch (PathTooLongException)
                            {
                                File.Copy(innerWrap, dest, true);
                            }
                            catch (Exception ex)
                            {
                                log.Warn("复制或者移动文件失败: " + innerWrap + " 到 " + dest, ex);
                            }
                            finally
                            {
                                // The temp file is removed whether the move succeeded, fell back
                                // to a copy, or failed.
                                IOUtils.DeleteFileQuietly(innerWrap);
                            }
                        }
                    }
                }
            }
            RefreshView();
        }

        /// <summary>
        /// The base path always ends in exactly one separator, so sibling prefixes do not match.
        /// With FullPath "C:\M\A", the base is "C:\M\A\": "C:\M\A\x" matches, but "C:\M\AB\x" and
        /// "..\x", which resolves to "C:\M\x", do not. The comparison ignores case.
        /// </summary>
        private bool IsPathInsideFolder(string path)
        {
            var basePath = Path.GetFullPath(FullPath)
                .TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar)
                + System.IO.Path.DirectorySeparatorChar;
            var target = Path.GetFullPath(path);
            return target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// No children means a right-click on the folder background, which gets the "New" and
        /// recent-updates menu. Otherwise the menu is built for the selected items.
        /// </summary>
        public override void GetMenuItems(GetMenuitemsEventArgs e)
        {
            if (e.Children.Length == 0)
            {
                AddBackgroundMenuItem(e);
                return;
            }
            AddChildrenMenuItem(e);
        }

        /// <summary>
        /// When every selected item maps to a local, fully present path under one parent, the
        /// system's native context menu for those paths is used. Otherwise the library's own menu
        /// is returned.
        /// </summary>
        protected override IntPtr GetContextMenuObjectPointer(NSEItem[] children)
        {
            string folderPath;
            IEnumerable<string> relativePaths;
            if (!TryGetPathAndRelativePathsForNativeContextMenu(children, out folderPath, out relativePaths))
                return base.GetContextMenuObjectPointer(children);
            return ShellHelper.GetNativeContextMenu(folderPath, relativePaths);
        }

        /// <summary>
        /// On success, folderPath is the shared parent directory and relativePaths holds each
        /// child's file name.
        /// </summary>
        private bool TryGetPathAndRelativePathsForNativeContextMenu(IList<NSEItem> children, out string folderPath, out IEnumerable<string> relativePaths)
        {
            folderPath = null; relativePaths = null;
            // A null children list stands for this folder itself. In that case only folderPath is
            // set, and relativePaths stays null.
            if (children == null) return TryGetLocalPath(this, out folderPath);
            // An empty selection reports false, so the library menu is used.
            if (!children.Any()) return false;
            var childrenNames = new List<string>();
            foreach (var child in children)
            {
                string path;
                if (TryGetLocalPath(child, out path))
                {
                    var fatherPath = Path.GetDirectoryName(path);
                    // This reads as "no parent" or "a parent differing from the first one,
                    // ignoring case". For example, "C:\M\A\x.txt" and "c:\m\a\y.txt" share a
                    // parent and give x.txt and y.txt, while a file from another folder makes the
                    // whole call fail.
                    if (string.IsNullOrEmpty(fatherPath) || !string.IsNullOrEmpty(folderPath) && !string.Equals(folderPath, fatherPath, StringComparison.InvariantCultureIgnoreCase))
                        return false;
                    childrenNames.Add(Path.GetFileName(path));
                    folderPath = fatherPath;
                    continue;
                }
                return false;
            }
            relativePaths = childrenNames;
            return true;
        }

        /// <summary>
        /// path is assigned for every item, even when false is returned. A folder counts as local
        /// only when its enclosing sandbox is synced to disk. A file counts only when it is neither
        /// a shortcut nor a placeholder.
        /// </summary>
        private static bool TryGetLocalPath(NSEItem item, out string path)
        {
            path = GetLocalPath(item);
            if (item is NsFolderItem)
            {
                var sandbox = GetSandbox(item);
                if (sandbox != null)
                    return sandbox.IsSyncedToDisk;
                return false;
            }
            if (item is NsFileItem)
            {
                if (NSSyncShortcut.IsShortcut(path)) return false;
                return !NsSyncPlaceholder.IsPlaceholder(path);
            }
            return false;
        }

        private static string GetLocalPath(NSEItem child)
        {
            var file = child as NsFileItem;
            if (file != null)
                return file.FullPath;
            var folder = child as NsFolderItem;
            if (folder != null)
                return folder.FullPath;
            return null;
        }

        /// <summary>
        /// This walks up through ParentFolder until an NsSandboxItem is found. It returns null when
        /// the chain ends without one.
        /// </summary>
        private static NsSandboxItem GetSandbox(NSEItem child)
        {
            var item = child;
            while (item != null)
            {
                var sandbox = item as NsSandboxItem;
                if (sandbox != null)
                    return sandbox;
                item = item.ParentFolder;
            }
            return null;
        }

        /// <summary>
        /// This builds the background menu. The standard "New" entries always appear, each with a
        /// 16×16 icon for its extension.
        /// </summary>
        protected void AddBackgroundMenuItem(GetMenuitemsEventArgs e)
        {
            e.Menu.AddItem(UiStrings.MENU_ITEM_VIEW_FOLDER_RECENT_UPDATES,
                UiStrings.VERB_VIEW_FOLDER_RECENT_UPDATES, UiStrings.VERB_VIEW_FOLDER_RECENT_UPDATES);
            var newSubmenu = e.Menu.AddItem(UiStrings.MENU_ITEM_NEW);
            newSubmenu.HasSubMenu = true;
            newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_NEW_FOLDER, UiStrings.VERB_NEW_FOLDER, UiStrings.VERB_NEW_FOLDER)
                .SetBitmap(ToTransparentBitmap(UiStrings.NormalFolderIcon));

            var newDoc = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_DOC, UiStrings.VERB_NEW_DOC, UiStrings.VERB_NEW_DOC);
            var wordBitmap = WinAPIUtils.GetSmallIcon(".docx").ToBitmap();
            newDoc.SetBitmap(ToTransparentBitmap(wordBitmap));

            var newPPT = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_PPT, UiStrings.VERB_NEW_PPT, UiStrings.VERB_NEW_PPT);
            var pptBitmap = WinAPIUtils.GetSmallIcon(".pptx").ToBitmap();
            newPPT.SetBitmap(ToTransparentBitmap(pptBitmap));

            var newXLS = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_XLS, UiStrings.VERB_NEW_XLS, UiStrings.VERB_NEW_XLS);
            var xlsxBitmap = WinAPIUtils.GetSmallIcon(".xlsx").ToBitmap();
            newXLS.SetBitmap(ToTransparentBitmap(xlsxBitmap));

            // Each of these three entries appears only while its cache file exists. The same file
            // supplies the new document's bytes when the verb runs.
            if (File.Exists(_nglWordCacheFile))
            {
                var newNgm = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_NGM, UiStrings.VERB_NEW_NGL, UiStrings.VERB_NEW_NGL);
                var ngmIcon = WinAPIUtils.GetSmallIcon(".ngm").ToBitmap();
                newNgm.SetBitmap(ToTransparentBitmap(ngmIcon));
            }

            if (File.Exists(_nglExcelCacheFile))
            {
                var newNol = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_NOL, UiStrings.VERB_NEW_NOL, UiStrings.VERB_NEW_NOL);
                var nolIcon = WinAPIUtils.GetSmallIcon(".nol").ToBitmap();
                newNol.SetBitmap(ToTransparentBitmap(nolIcon));
            }

            if (File.Exists(_nglPPTCacheFile))
            {
                var newNbmx = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_NBMX, UiStrings.VERB_NEW_PPT_NGL, UiStrings.VERB_NEW_PPT_NGL);
                var nbmxIcon = WinAPIUtils.GetSmallIcon(".nbmx").ToBitmap();
                newNbmx.SetBitmap(ToTransparentBitmap(nbmxIcon));
            }

            var newMd = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_MD, UiStrings.VERB_NEW_MD, UiStrings.VERB_NEW_MD);
            var mdIcon = WinAPIUtils.GetSmallIcon(".md").ToBitmap();
            newMd.SetBitmap(ToTransparentBitmap(mdIcon));

            var newTxt = newSubmenu.SubMenu.AddItem(UiStrings.MENU_ITEM_TXT, UiStrings.VERB_NEW_TXT, UiStrings.VERB_NEW_TXT);
            var txtIcon = WinAPIUtils.GetSmallIcon(".txt").ToBitmap();
            newTxt.SetBitmap(ToTransparentBitmap(txtIcon));
        }

        /// <summary>
        /// The entries before the shared separator are added only for a single selection. Rename,
        /// copy, cut and delete follow for any selection. Several items get the zip entry appended
        /// last.
        /// </summary>
        protected void AddChildrenMenuItem(GetMenuitemsEventArgs e)
        {
            if (e.Children.Length == 1)
            {
                var folder = e.Children[0] as NsFolderItem;
                if (folder != null)
                {
                    e.Menu.AddItem(UiStrings.MENU_ITEM_EXPLORER, UiStrings.VERB_OPEN_WITH_EXP, UiStrings.VERB_OPEN_WITH_EXP).DefaultItem = true;

                    e.Menu.AddItem(UiStrings.MENU_ITEM_SET_PERMISSION, UiStrings.VERB_SET_PERMISSION, UiStrings.VERB_SET_PERMISSION);
                    // Download and free-space apply only inside the mirror, and download is hidden
                    // once the folder is pinned.
                    if (MirrorHelper.IsPathInMirror(folder.FullPath)) //文件夹 添加菜单
                    {
                        if (!ItemPinHelper.IsCurrentPathPinned(folder.FullPath))
                        {
                            e.Menu.AddItem(UiStrings.DOWNLOAD_AND_SYNC, UiStrings.VERB_PLACEHOLDER_FOLDER_DOWNLOAD, UiStrings.VERB_PLACEHOLDER_FOLDER_DOWNLOAD);
                        }

                        e.Menu.AddItem(UiStrings.MENU_ITEM_FREE_UP_SPACE, UiStrings.VERB_FOLDER_FREE_SPACE, UiStrings.VERB_FOLDER_FREE_SPACE);
                    }

                    e.Menu.AddItem(UiStrings.MENU_ITEM_CREATE_DESKTOP_SHORTCUT, UiStrings.VERB_BUILD_DESKTOP_SHORTCUT, UiStrings.VERB_BUILD_DESKTOP_SHORTCUT);
                }
                var sourceFile = e.Children[0] as NsFileItem;
                if (sourceFile != null)//若是实体文件
                {
                    var sourcePath = sourceFile.FullPath;

                    var isInRenlenia = MirrorHelper.IsPathInMirror(sourcePath);
                    var isPlaceholder = NsSyncPlaceholder.IsPlaceholder(sourcePath);
                    var isShortcut = NSSyncShortcut.IsShortcut(sourcePath);

                    e.Menu.AddItem(UiStrings.MENU_ITEM_OPEN, UiStrings.VERB_OPEN_FILE, UiStrings.VERB_OPEN_FILE).DefaultItem = true;

                    var openWithMenu = e.Menu.AddItem(UiStrings.MENU_ITEM_OPEN_WITH, UiStrings.VERB_OPEN_WITH_OPTION,
                        UiStrings.VERB_OPEN_WITH_OPTION);

                    // The pipe's state is fetched once and reused for the upload entry and the
                    // locked-by entry.
                    var objState = IconOverlayPipeClient.Instance.GetItemStateInfo(sourceFile.FullPath);
                    // A placeholder or shortcut offers download. Only otherwise can a file in the
                    // new-unprepared or new-conflict state offer an immediate upload.
                    if (isPlaceholder || isShortcut)
                    {
                        e.Menu.AddItem(UiStrings.DOWNLOAD_AND_SYNC, UiStrings.VERB_PLACEHOLDER_FILE_DOWNLOAD, UiStrings.VERB_PLACEHOLDER_FILE_DOWNLOAD);
                    }
                    else if(objState.ObjectState == ObjectState.OS_NewUnprepared || objState.ObjectState == ObjectState.OS_NewConflict) //若是待上传文件
                    {
                        e.Menu.AddItem(UiStrings.UPLOAD_AND_SYNC, UiStrings.VERB_IMMEDIATE_UPLOAD_FILE, UiStrings.VERB_IMMEDIATE_UPLOAD_FILE);
                    }

                    // In the new-conflict state, the payload names who holds the lock. The label
                    // is disabled, so it only displays and cannot be chosen.
                    if (objState.ObjectState == ObjectState.OS_NewConflict)
                    {
                        //加载 锁定该文件的相关内容到此菜单
                        string payload = objState.Payload;
                        if (!string.IsNullOrEmpty(payload))
                        {
                            var lockedByLabel = e.Menu.AddItem(string.Format(UiStrings.MENU_ITEM_LOCKED_BY, objState.Payload));
                            lockedByLabel.SetBitmap(ToTransparentBitmap(UiStrings.LockedFileIcon));
                            lockedByLabel.Enabled = false;
                        }
                    }
                }

                AddZipMenuItem(e);

                // An empty-text item with Separator set draws a divider line.
                e.Menu.AddItem("").Separator = true;
                e.Menu.AddItem(UiStrings.MENU_ITEM_GET_SAHRE_LINK, UiStrings.VERB_GET_SHARE_LINK, UiStrings.VERB_GET_SHARE_LINK).SetBitmap(
                    ToTransparentBitmap(UiStrings.GetShareLinkIcon));
                // Folders get the recent-updates entry and files get the file-history entry, both
                // with the same icon.
                if (e.Children[0] is NsFolderItem)
                {
                    //extend context menu "最近活动"
                    e.Menu.AddItem(UiStrings.MENU_ITEM_VIEW_RECENT_UPDATES, UiStrings.VERB_VIEW_RECENT_UPDATES, UiStrings.VERB_VIEW_RECENT_UPDATES)
                   .SetBitmap(ToTransparentBitmap(UiStrings.FileHistoryIcon));
                }
                else
                {
                    e.Menu.AddItem(UiStrings.MENU_ITEM_VIEW_FILE_HISTORY, UiStrings.VERB_VIEW_FILE_HISTORY, UiStrings.VERB_VIEW_FILE_HISTORY)
                        .SetBitmap(ToTransparentBitmap(UiStrings.FileHistoryIcon));
                }

                //extend context menu "添加书签"
                e.Menu.AddItem(UiStrings.MENU_ITEM_ADD_BOOKMARK, UiStrings.VERB_ADD_TO_BOOKMARK,
                UiStrings.VERB_ADD_TO_BOOKMARK)
                    .SetBitmap(ToTransparentBitmap(UiStrings.BookMarkIcon));

            }
            e.Menu.AddItem("").Separator = true;

            e.Menu.AddItem(UiStrings.MENU_ITEM_RENAME, UiStrings.VERB_RENAME, UiStrings.VERB_RENAME).DefaultItem = true;
            e.Menu.AddItem(UiStrings.MENU_ITEM_COPY, UiStrings.VERB_COPY, UiStrings.VERB_COPY).DefaultItem = true;
            e.Menu.AddItem(UiStrings.MENU_ITEM_CUT, UiStrings.VERB_CUT, UiStrings.VERB_CUT).DefaultItem = true;
            e.Menu.AddItem(UiStrings.MENU_ITEM_DELETE, UiStrings.VERB_DELETE, UiStrings.VERB_DELETE).DefaultItem = true;
            if (e.Children.Length > 1)
            {
                AddZipMenuItem(e);
            }
        }

        /// <summary>
        /// Adds the zip entry. It is called once for a single item and again at the end when
        /// several items are selected.
        /// </summary>
        private static void AddZipMenuItem(GetMenuitemsEventArgs e)
        {
            e.Menu.AddItem(UiStrings.MENU_ITEM_ZIP, UiStrings.VERB_ZIP_MULTI, UiStrings.VERB_ZIP_MULTI).DefaultItem = false;
        }

        /// <summary>
        /// The icon is scaled to the 16×16 menu size. MakeTransparent with no argument applies the
        /// bitmap's default transparent colour.
        /// </summary>
        private static System.Drawing.Bitmap ToTransparentBitmap(System.Drawing.Bitmap original)
        {
            System.Drawing.Bitmap b = new System.Drawing.Bitmap(original, 16, 16);
            b.MakeTransparent();
            return b;
        }

        /// <summary>
        /// This creates a uniquely named new folder here and puts it straight into rename mode. A
        /// create failure is logged and shown to the user, and no node is added.
        /// </summary>
        private void CreateFolderInHereVerb()
        {
            if (!HasWriteCap(true))
            {
                return;
            }

            // GetUniqueNewFolderPath turns the default new-folder name into a path that does not
            // clash with an existing entry.
            var dest = DirectoryUtils.GetUniqueNewFolderPath(Path.Combine(FullPath,
                UiStrings.NEW_FOLDER_NAME));
            NsFolderItem folderItem;
            try
            {
                Directory.CreateDirectory(dest);
            }
            catch (Exception ex)
            {
                log.Warn("创建文件夹失败: " + dest, ex);

                MessageBox.Show(ex.Message, UiStrings.FAILED_TO_CREATE_FOLDER, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
                return;
            }
            folderItem = new NsFolderItem(_sandboxName, dest);
            AddChild(folderItem);
            RefreshView();
            folderItem.Select(ItemSelectionCommand.Edit);
        }

        /// <summary>
        /// This maps a RegistryOption to a default name and initial bytes. It writes a uniquely
        /// named file, adds it as a child and opens it for renaming.
        /// </summary>
        private void CreateNewDocFileInHereVerb(RegistryOption type)
        {
            if (!HasWriteCap(true))
            {
                return;
            }

            try
            {
                string name;
                byte[] content;
                // Option0 (txt) and Option6 (md) start empty. Options 1 to 3 use built-in
                // templates, and options 4, 5 and 7 read their cache file at the moment of
                // creation.
                switch (type)
                {
                    case RegistryOption.Option0:
                        name = UiStrings.NEW_TXT_NAME;
                        content = null;
                        break;

                    case RegistryOption.Option1:
                        name = UiStrings.NEW_DOCX_NAME;
                        content = UiStrings.Word;
                        break;

                    case RegistryOption.Option2:
                        name = UiStrings.NEW_XLSX_NAME;
                        content = UiStrings.Excel;
                        break;

                    case RegistryOption.Option3:
                        name = UiStrings.NEW_PPTX_NAME;
                        content = UiStrings.Powerpoint;
                        break;

                    case RegistryOption.Option4:
                        name = UiStrings.NEW_NGM_NAME;
                        // If the cache file has disappeared since the menu was built, ReadAllBytes
                        // throws, and the catch below shows the error instead of creating a file.
                        content = File.ReadAllBytes(_nglWordCacheFile);
                        break;

                    case RegistryOption.Option5:
                        name = UiStrings.NEW_NOL_NAME;
                        content = File.ReadAllBytes(_nglExcelCacheFile);
                        break;

                    case RegistryOption.Option7:
                        name = UiStrings.NEW_NBMX_NAME;
                        content = File.ReadAllBytes(_nglPPTCacheFile);
                        break;
                    case RegistryOption.Option6:
                        name = UiStrings.NEW_MD_NAME;
                        content = null;
                        break;
                    // An unmapped option throws into this method's own catch, so it ends as a
                    // logged error and a message box, not a crash.
                    default:
                        throw new ArgumentOutOfRangeException("type", string.Format("错误的文件类型: {0} ", type));
                }
                var dest = DirectoryUtils.GetUniqueNewFilePath(Path.Combine(FullPath, name));
                if (content == null)
                {
                    // The handle from File.Create is disposed at once, so the empty file is not
                    // left open and locked.
                    File.Create(dest).Dispose();
                }
                else
                {
                    File.WriteAllBytes(dest, content);
                }

                var item = new NsFileItem(_sandboxName, dest);
                AddChild(item);
                RefreshView();
                item.Select(ItemSelectionCommand.Edit);
    
            }
            catch (Exception ex)
            {
                log.Warn(string.Format("创建文件失败:{0} ", type), ex);
                MessageBox.Show(ex.Message, UiStrings.FAILED_TO_CREATE_FILE, MessageBoxButtons.OK,
                    MessageBoxIcon.Hand);
            }
        }

        private void OnFileZipSelected(NSEItem[] items)
        {
            NsExtPipeClient.Instance.CompressFiles(items,this);
        }

        /// <summary>
        /// The first switch handles verbs that need no particular selection. The second handles
        /// verbs that act on exactly one child's path.
        /// </summary>
        public override void OnExecuteMenuItem(ExecuteMenuitemsEventArgs e)
        {
            var canonicalVerb = e.MenuItem.Verb;
            if (canonicalVerb != null)
                switch (canonicalVerb)
                {
                    //Commands for the folder background context menu
                    case UiStrings.VERB_NEW_FOLDER:
                        CreateFolderInHereVerb();
                        return;

                    case UiStrings.VERB_NEW_DOC:
                        CreateNewDocFileInHereVerb(RegistryOption.Option1);
                        return;

                    case UiStrings.VERB_NEW_PPT:
                        CreateNewDocFileInHereVerb(RegistryOption.Option3);
                        return;

                    case UiStrings.VERB_NEW_XLS:
                        CreateNewDocFileInHereVerb(RegistryOption.Option2);
                        return;

                    case UiStrings.VERB_NEW_NGL:
                        CreateNewDocFileInHereVerb(RegistryOption.Option4);
                        return;

                    case UiStrings.VERB_NEW_NOL:
                        CreateNewDocFileInHereVerb(RegistryOption.Option5);
                        return;

                    case UiStrings.VERB_NEW_PPT_NGL:
                        CreateNewDocFileInHereVerb(RegistryOption.Option7);
                        return;

                    case UiStrings.VERB_VIEW_FOLDER_RECENT_UPDATES:
                        NsExtPipeClient.Instance.ViewFolderRecentUpdates(FullPath);
                        return;

                    case UiStrings.VERB_NEW_MD:
                        CreateNewDocFileInHereVerb(RegistryOption.Option6);
                        return;

                    case UiStrings.VERB_NEW_TXT:
                        CreateNewDocFileInHereVerb(RegistryOption.Option0);
                        return;

                    case UiStrings.VERB_ZIP_MULTI:
                        OnFileZipSelected(e.Children);
                        return;
                }

            // The path stays empty when the single child is neither a file nor a folder item, and
            // that empty path is what the pipe calls then receive.
            var path = "";
            if (e.Children.Length == 1)
            {
                var file = e.Children[0] as NsFileItem;
                if (file != null)
                {
                    path = file.FullPath;
                }
                var folder = e.Children[0] as NsFolderItem;
                if (folder != null)
                {
                    path = folder.FullPath;
                }
                canonicalVerb = e.MenuItem.Verb;
                if (canonicalVerb != null)
                    switch (canonicalVerb)
                    {
                        //Established commands for folder context menu

                        case UiStrings.VERB_SET_PERMISSION:
                            NsExtPipeClient.Instance.SetPermission(path);
                            return;

                        case UiStrings.VERB_GET_SHARE_LINK:
                            NsExtPipeClient.Instance.GetShareLink(path);
                            return;

                        case UiStrings.VERB_VIEW_FILE_HISTORY:
                            NsExtPipeClient.Instance.ViewFileHistory(path);
                            return;

                        case UiStrings.VERB_OPEN_WITH_OPTION:
                            var child = e.Children[0] as NsFileItem;
                            OpenOrDownloadFilesOrFolders(child, FileOpenType.OpenWith, false);
                            return;

                        case UiStrings.VERB_ADD_TO_BOOKMARK:
                            NsExtPipeClient.Instance.AddBookmark(path);
                            return;

                        case UiStrings.VERB_VIEW_RECENT_UPDATES:
                            NsExtPipeClient.Instance.ViewFolderRecentUpdates(path);
                            return;

                        case UiStrings.VERB_PLACEHOLDER_FOLDER_DOWNLOAD:
                            NsExtPipeClient.Instance.DownloadPlaceholderFolder(path,true);
                            return;

                        case UiStrings.VERB_IMMEDIATE_UPLOAD_FILE:
                            NsExtPipeClient.Instance.UploadFileImmediately(path);
                            return;

                        case UiStrings.VERB_PLACEHOLDER_FILE_DOWNLOAD:
                            var child1 = e.Children[0] as NsFileItem;
                            OpenOrDownloadFilesOrFolders(child1, FileOpenType.Default, true);
                            return;

                        case UiStrings.VERB_FOLDER_FREE_SPACE:
                            NsExtPipeClient.Instance.FreeUpFolderSpace(path);
                            return;

                        case UiStrings.VERB_BUILD_DESKTOP_SHORTCUT:
                            // A mirror path links to the item's absolute PIDL in this namespace.
                            // Any other path uses a PIDL built from the file system path.
                            var pidl = MirrorHelper.IsPathInMirror(path)
                                ? e.Children[0].PidlAbsolute
                                : ShellHelper.PIDLFromPath(path);
                            var desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                            var fileName = Path.GetFileNameWithoutExtension(path);
                            // The link is placed on the user's desktop and named after the item
                            // without its extension. For example, "C:\M\A\report.docx" gives
                            // "report" plus EXTENSION_NAME_LNK.
                            var linkFile = Path.Combine(desktopFolder, fileName + Constants.EXTENSION_NAME_LNK);

                            ShellLinkHelper.CreateShellLink(path, pidl, linkFile);
                            return;
                    }

                // A verb that matches neither switch throws only for a single selection. With none
                // or several children, the method returns without any action.
                throw new InvalidOperationException(
                    "Unknown verb encountered during OnExecuteMenuItem: " + e.MenuItem.Verb);
            }
        }

        /// <summary>
        /// A folder ranks before any file item whatever the column. Against an unknown item type,
        /// or on a column not listed, the result is 0.
        /// </summary>
        public override int CompareTo(NSEItem otherItem, ShellColumn column)
        {
            if (otherItem is NsFileItem)
            {
                return -1;
            }

            var folder = otherItem as NsFolderItem;
            if (folder == null)
            {
                return 0;
            }
            switch (column.Index)
            {
                case 0: // Name
                    // StrCmpLogicalW compares digit runs as numbers, so "file2" sorts before
                    // "file10".
                    return StringUtils.StrCmpLogicalW(Name, folder.Name);

                case 2: // Data modified
                    // The comparison uses each folder's cached Mtime, read from disk on first
                    // access.
                    return Mtime.CompareTo(folder.Mtime);

                case 5: // State
                    return IsShared().CompareTo(folder.IsShared());
            }
            return 0;
        }

        /// <summary>
        /// A node whose directory has been removed or renamed outside the extension reports itself
        /// invalid.
        /// </summary>
        public override bool IsValid()
        {
            return Directory.Exists(FullPath);
        }

        public override bool ShouldDoBackgroundEnumeration()
        {
            return true;
        }

        public override string ToString()
        {
            return FullPath;
        }

        private bool IsShared()
        {
            return false;
        }

        /// <summary>
        /// This reads the ACL for the path from the pipe and tests it for write capability. An
        /// empty path, or any exception from the pipe, counts as no access. The message box appears
        /// only when notifyUser is true and the ACL check itself says no.
        /// </summary>
        protected bool HasWriteCap(bool notifyUser = false)
        {
            if (string.IsNullOrEmpty(this.FullPath))
            {
                return false;
            }
            try
            {
                var caps = (SandboxACL.Caps)NsExtPipeClient.Instance.GetPathAcl(this.FullPath);
                var res = SandboxACL.HasWriteCap(caps);
                if (!res && notifyUser)
                {
                    MessageBox.Show(
                            string.Format(UiStrings.DO_NOT_HAVE_WRITE_ACCESS, Path.GetFileName(FullPath)),
                            UiStrings.MESSAGE_BOX_ERROR,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                }
                return res;
            }
            catch (Exception ex)
            {
                log.Warn("检查写入能力遇到错误" + FullPath, ex);
                return false;
            }
        }

        /// <summary>
        /// A placeholder is downloaded and opened by the pipe; pinToDisk is true only for the
        /// explicit download verb. A local file is opened directly, and the pipe is told only for
        /// an AskUserToChoose open.
        /// </summary>
        private void OpenOrDownloadFilesOrFolders(
            NsFileItem selectedFileItem, FileOpenType openType, bool pinToDisk)
        {
            if (selectedFileItem == null) return;

            selectedFileItem.UpdateAttributesFromAds();

            if (NsSyncPlaceholder.IsPlaceholder(selectedFileItem.FullPath))
            {
                NsExtPipeClient.Instance.DownloadFileAndOpen(selectedFileItem.FullPath, openType, pinToDisk);
            }
            else
            {
                ShellHelper.OpenTargetFile(selectedFileItem.FullPath, openType);
                if (openType == FileOpenType.AskUserToChoose)
                {
                    NsExtPipeClient.Instance.NotifyFileBeingOpened(selectedFileItem);
                }
            }
            // The view and the file node are refreshed after every path, so the display reflects
            // any state change the open or download caused.
            RefreshView();
            selectedFileItem.NotifyUpdated();
        }
    }
}
