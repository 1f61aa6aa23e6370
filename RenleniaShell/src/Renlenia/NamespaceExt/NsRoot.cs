/*
 * Presents sandboxes as children of a shell namespace folder and acts as a copy hook that can
 * block moves out of shared sandbox roots. The static constructor sets up logging, dependency
 * loading and crash logging before any shell call runs. Enumeration, name parsing and
 * deserialization each build NsSandboxItem objects from SandboxInfo records fetched through the
 * shared NsExtPipeClient.Instance. Menu construction picks verbs from an item's flags, and
 * OnExecuteMenuItem maps those verbs back to pipe-client requests and then refreshes the view. COM
 * registration writes the namespace extension, a Folder context-menu handler and a copy-hook key,
 * all pointing at this class's CLSID.
 */
using App.Resources;
using LogicNP.EZNamespaceExtensions;
using Microsoft.Win32;
using Renlenia.Common;
using Renlenia.Common.Helpers;
using Renlenia.NamespaceExt.CopyHook;
using Renlenia.NamespaceExt.NamedPipe;
using SyvoNor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;
using File = Pri.LongPath.File;
using Path = Pri.LongPath.Path;

namespace Renlenia.NamespaceExt
{
    /// <summary>
    /// The registration methods write this CLSID into the copy-hook and context-menu keys, so
    /// changing it leaves earlier registrations pointing at a class that no longer exists.
    /// </summary>
    [Guid("C18463BF-812E-4BA5-ABD3-C5EA6C473AE2")]
    public class NsRoot : NSEFolder, IShellExtension
    {
        /***********************
         *   Static Variables  *
         ***********************/

        private static readonly log4net.ILog _logger = log4net.LogManager.GetLogger(typeof(NsRoot));
        /// <summary>
        /// Directory of this DLL; OnAssemblyResolve searches it and its library subfolder for
        /// dependencies that the host process cannot find itself.
        /// </summary>
        private static readonly string _nsExtDllLocation = Assembly.GetExecutingAssembly().Location;

        /**************************
         *   Static Constructor   *
         **************************/

        static NsRoot()
        {
            // Runs once, before the first use of the type, so that logging and the resolve handler
            // are in place before any shell callback touches a dependency.
            LoggingConfigurator.ConfigureLogging();
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
        }

        /// <summary>
        /// Registers the COM Server.
        /// </summary>
        /// <param name="t">type</param>
        [ComRegisterFunction]
        private static void RegisterServer(Type t)
        {
            // Registers three things in order: the namespace extension, a context-menu handler
            // under Folder, and the copy-hook key.
            RegisterExtension(typeof(NsRoot));
            RegisterContextMenuHandler(t, Constants.CLASS_FOLDER, Constants.APP_NAME);
            // The copy-hook key's default value is the CLSID in braced "B" form, for example
            // {C18463BF-812E-4BA5-ABD3-C5EA6C473AE2}.
            using (var key = Registry.ClassesRoot.CreateSubKey(Constants.REGISTRY_KEY_COPY_HOOK)) key.SetValue(string.Empty, t.GUID.ToString("B"));
        }

        /// <summary>
        /// Unregisters the COM Server.
        /// </summary>
        /// <param name="t">type</param>
        [ComUnregisterFunction]
        private static void UnregisterServer(Type t)
        {
            UnregisterExtension(typeof(NsRoot));
            UnregisterContextMenuHandler(t, Constants.CLASS_FOLDER);
            // Passing false means a missing key is ignored, so unregistering twice does not throw.
            Registry.ClassesRoot.DeleteSubKey(Constants.REGISTRY_KEY_COPY_HOOK, false);
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (_logger.IsDebugEnabled)
            {
                _logger.Debug("AssemblyResolve: " + args.Name);
            }
            AssemblyName assemblyName = new(args.Name);
            var basePath = Path.GetDirectoryName(_nsExtDllLocation);
            var internalDllPath = Path.Combine(basePath, Constants.FOLDER_NAME_LIB);
            var dllPath = Path.Combine(basePath, assemblyName.Name + Constants.EXTENSION_NAME_DLL);
            if (!File.Exists(dllPath))
            {
                dllPath = Path.Combine(internalDllPath, assemblyName.Name + Constants.EXTENSION_NAME_DLL);
                if (!File.Exists(dllPath))
                {
                    _logger.Debug($"{dllPath} not found in search paths");
                    return null;
                }
            }
            // The file is loaded by path, so whichever copy was found first is the one used,
            // whatever version was asked for.
            return Assembly.LoadFrom(dllPath);
        }

        /// <summary>
        /// The attributes let this handler also see corrupted-state exceptions. It logs the
        /// exception as a warning and then throws the same object; the event itself cannot stop the
        /// process from ending.
        /// </summary>
        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            var ex = (Exception)args.ExceptionObject;
            _logger.Warn("UnhandledException", ex);
            throw ex;
        }

        /**********************************
         *   NSEFolder override methods   *
         **********************************/

        public override NSETargetInfo GetNSETargetInfo()
        {
            // Describes where and how the root folder shows in the shell: display name, target
            // parent, attributes, icon, tooltip and tile text.
            var iconPath = Path.Combine(DirectoryUtils.PATH_ICONS_DIR, Constants.FILENAME_ICON_SANDBOX_TARGET);
            // The parent location depends on a machine-wide registry flag; see GetNSETarget.
            var target = GetNSETarget();
            // These flags make the shell treat the root as a browsable, file-system-like folder
            // that has subfolders.
            var attributes = NSEItemAttributes.HasSubFolder | NSEItemAttributes.FileSystem | NSEItemAttributes.Folder |
                             NSEItemAttributes.FileSysAncestor | NSEItemAttributes.Browsable | NSEItemAttributes.Storage;
            return new NSETargetInfo(UiStrings.TARGET_INFO_NAME, target, attributes)
            {
                IconFile = iconPath,
                IconIndex = 0,
                SortOrderIndex = 66,
                InfoTip = UiStrings.TARGET_INFO_TIP,
                TileInfo = UiStrings.TARGET_TILE_INFO,
                NSEVisibility = default(NSEVisibility)
            };
        }

        /// <summary>
        /// Returns MyComputer only when the registry value parses as an integer greater than zero,
        /// and Desktop otherwise. A missing key gives null and a failed parse, as does the default
        /// of 0, so both fall to Desktop. A value of "1" gives MyComputer. A registry error is
        /// logged and also gives Desktop.
        /// </summary>
        private static NSETarget GetNSETarget()
        {
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(Constants.REGISTRY_KEY_COOPERATIVE_SHELL, false);
                var value = key?.GetValue(Constants.REGISTRY_KEY_COOPERATIVE_SHELL_VALUE_DEPLOYED, 0)?.ToString();
                if (int.TryParse(value, out var enabled) && enabled > 0)
                    return NSETarget.MyComputer;
            }
            catch (Exception ex)
            {
                _logger.Warn(Constants.ERROR_READING_REGISTRY_KEY_VALUE, ex);
            }
            return NSETarget.Desktop;
        }

        /// <summary>
        /// Returns null, meaning no children, when the user is not logged in, when the sandbox list
        /// is null, or when any call fails. Otherwise it returns one item per sandbox, in the pipe
        /// client's list order.
        /// </summary>
        public override IEnumerable GetChildren(GetChildrenEventArgs eventArg)
        {
            // Starts the shared refresher before the first enumeration, so later changes can
            // refresh this view.
            NamespaceRefresher.Instance.EnsureStarted();
            if (ShellHelper.NamespaceExtTarget == NamespaceExtTarget.DirectoryLibrary)
            {
                // In the directory-library placement, navigation-pane enumeration is skipped while
                // the desktop client is not running, so the pane shows no children instead of
                // waiting on the pipe.
                if (eventArg.ChildrenType.HasFlag(ChildrenType.NavigationEnum))
                {
                    if (!NsExtPipeClient.IsDesktopClientRunning()) return null;
                }
            }
            try
            {
                if (NsExtPipeClient.Instance.CheckIfUserLoggedIn())
                {
                    var nsSandboxItems = new List<NsSandboxItem>();
                    List<SandboxInfo> sandboxList = NsExtPipeClient.Instance.GetSandboxList();
                    if (sandboxList == null) return null;
                    foreach (SandboxInfo sandboxInfo in sandboxList)
                    {
                        // The display name is the last segment of the local path when one is set;
                        // for example "C:\Sync\Docs" gives "Docs". With no local path, the
                        // sandbox's own name is used. GetSandboxItemIfExistsByName derives names
                        // the same way, so lookups match what is listed here.
                        var localAbsPath = sandboxInfo.Sandbox?.LocalAbsPath ?? string.Empty;
                        // Only LocalPathSet counts as synced; every other state builds the item as
                        // not on disk.
                        var isSyncedToDisk = sandboxInfo.SyncState == SandboxSyncState.LocalPathSet;
                        var name = string.IsNullOrEmpty(localAbsPath) ? sandboxInfo.Name : Path.GetFileName(localAbsPath);
                        var item = new NsSandboxItem(sandboxInfo.SandboxId, name, sandboxInfo.IsDefaultSyncFolder,
                                                     sandboxInfo.IsPrivate, sandboxInfo.IsOwner, isSyncedToDisk, localAbsPath);
                        nsSandboxItems.Add(item);
                    }

                    return nsSandboxItems;
                }
            }
            catch (AppException)
            {
                // An AppException shows a login prompt, while other exceptions are only logged;
                // both paths then return null.
                MessageBox.Show(UiStrings.NEED_LOGIN_TO_DEAKTOP_CLIENT, UiStrings.MESSAGE_BOX_ERROR,
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex)
            {
                _logger.Warn(ex);
            }
            return null;
        }

        public override ShellColumn[] GetColumns()
        {
            return NsSandboxItem.Columns;
        }

        public override void GetDataObject(GetDataObjectEventArgs eventArg)
        {
            // With an empty selection the data object is left untouched.
            if (eventArg.Children.Length == 0) return;

            // Entries line up with the selected children; a child that casts to null leaves its
            // entry null.
            var filenames = new string[eventArg.Children.Length];
            for (var i = 0; i < eventArg.Children.Length; i++)
            {
                var item = (NsSandboxItem)eventArg.Children[i];
                if (item != null)
                {
                    filenames[i] = item.FullPath;
                }
            }

            //Copy HDROP + DataFormats.GetFormat("FileNameW")
            eventArg.DataObject.SetData("FileNameW", filenames);

            // Whether the selection can be dropped is decided from the first selected path alone.
            var droppable = !MirrorHelper.IsPathInMirror(filenames[0]);
            if (filenames.Length > 0 && droppable)
            {
                // The file-drop format is added only outside the mirror, so drop targets get file
                // paths just for non-mirrored sandboxes.
                eventArg.DataObject.SetData(DataFormats.FileDrop, filenames);
            }

            //Sandbox in mirror, drag and dropping is not allowed
            if (!droppable)
            {
                // For mirrored sandboxes the desktop client is asked, over the pipe, to show a
                // prompt instead.
                NsExtPipeClient.Instance.ShowDragDropPrompt();
            }

            // The file-data flag and the Copy drop effect are set in both cases, including when
            // the file-drop format was left out.
            eventArg.DataObject.SetHasFileData();
            eventArg.DataObject.PreferredDropEffect = DragDropEffects.Copy;
        }

        public override NSEItem GetChildFromDisplayName(GetChildFromDisplayNameEventArgs eventArg)
        {
            // An empty name yields no item.
            if (string.IsNullOrEmpty(eventArg.DisplayName)) return null;

            // This folder only builds items after checking the sandbox list, so a request to
            // assume the child exists is refused with an exception.
            if (eventArg.AssumeChildExists)
                throw new InvalidOperationException(UiStrings.THIS_SHOULD_NEVER_HAPPEN);

            return GetSandboxItemIfExistsByName(eventArg.DisplayName);
        }

        /// <summary>
        /// Finds the first sandbox, in list order, whose derived name equals the given name,
        /// ignoring case under the invariant culture; for example "docs" matches "Docs". Of two
        /// sandboxes that share a name, only the first is ever returned. A null list, no match or
        /// any exception gives null.
        /// </summary>
        private NsSandboxItem GetSandboxItemIfExistsByName(string name)
        {
            try
            {
                List<SandboxInfo> sandboxList = NsExtPipeClient.Instance.GetSandboxList();
                if (sandboxList == null) return null;

                foreach (SandboxInfo sandboxInfo in sandboxList)
                {
                    var localAbsPath = sandboxInfo.Sandbox?.LocalAbsPath ?? string.Empty;
                    var sandboxName = string.IsNullOrEmpty(localAbsPath) ? sandboxInfo.Name : Path.GetFileName(localAbsPath);
                    if (sandboxName.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var isSyncedToDisk = sandboxInfo.SyncState == SandboxSyncState.LocalPathSet;
                        return new NsSandboxItem(sandboxInfo.SandboxId, sandboxName, sandboxInfo.IsDefaultSyncFolder,
                                                 sandboxInfo.IsPrivate, sandboxInfo.IsOwner, isSyncedToDisk,
                                                 localAbsPath);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex);
            }

            return null;
        }

        /// <summary>
        /// Reads the leading tag byte and stops with null if it is not NsSandboxItem's tag. After
        /// that, fields must be read in the order they were written: a 64-bit id, a length-prefixed
        /// name, four booleans (default, private, owner, synced) and a length-prefixed local path.
        /// Reading them in any other order would misread the bytes.
        /// </summary>
        public override NSEItem DeserializeChild(BinaryReader reader)
        {
            var objType = reader.ReadByte();
            if (objType != NsSandboxItem.SerializationTag) return null;

            var sandboxId = reader.ReadInt64();
            var name = reader.ReadString();
            var isDefaultSyncFolder = reader.ReadBoolean();
            var isPrivate = reader.ReadBoolean();
            var isOwner = reader.ReadBoolean();
            var isSyncedToDisk = reader.ReadBoolean();
            var localAbsPath = reader.ReadString();

            return new NsSandboxItem(sandboxId, name, isDefaultSyncFolder, isPrivate, isOwner, isSyncedToDisk, localAbsPath);
        }

        [SecurityCritical]
        [HandleProcessCorruptedStateExceptions]
        public override bool OnExplore(ExecuteMenuitemsEventArgs eventArgs)
        {
            // Only a single selected NsSandboxItem is handled; any other selection returns false.
            if (eventArgs.Children.Length != 1) return false;

            var item = eventArgs.Children[0] as NsSandboxItem;
            if (item == null) return false;

            try
            {
                // The sandbox is fetched again by id, so the current sync state decides the action
                // rather than the state stored in the item.
                SandboxInfo? queriedSandboxInfo = NsExtPipeClient.Instance.GetSingleSandboxInfo(item.SandboxId);
                if (queriedSandboxInfo == null)
                {
                    _logger.Warn($"The sandbox not found according to {item}");
                    return false;
                }

                switch (queriedSandboxInfo.SyncState)
                {
                    // A sandbox with no local copy is opened through its access URL, using its id
                    // and magic value.
                    case SandboxSyncState.NotSynced:
                        {
                            NsExtPipeClient.Instance.OpenSandboxAccessUrl(queriedSandboxInfo.SandboxId, queriedSandboxInfo.SandboxMagic);
                            return true;
                        }
                    case SandboxSyncState.LocalPathSet:
                        {
                            // A synced sandbox browses to its local folder in the calling window,
                            // and the result of that call is returned.
                            return Utils.BrowseTo(queriedSandboxInfo.Sandbox.LocalAbsPath, eventArgs.HWnd);
                        }
                    default:
                        {
                            // Any other sync state falls back to the library's default explore
                            // behaviour.
                            return base.OnExplore(eventArgs);
                        }
                }
            }
            catch (Exception ex)
            {
                _logger.Warn(ex);
                // Failures are logged and reported as false to the shell.
                return false;
            }
        }

        public override bool OnDelete(ExecuteMenuitemsEventArgs eventArgs)
        {
            // Returns false for every selection and performs no deletion.
            return false;
        }

        public override void GetMenuItems(GetMenuitemsEventArgs eventArg)
        {
            // An empty selection means the menu is for the folder background; otherwise it is for
            // the selected items.
            if (eventArg.Children.Length == 0)
            {
                AddBackgroundMenuItems(eventArg);
                return;
            }

            AddItemMenuItems(eventArg);
        }

        private void AddBackgroundMenuItems(GetMenuitemsEventArgs eventArg)
        {
            // The background menu has a single entry. Its verb is handled in OnExecuteMenuItem's
            // branch for selections other than exactly one item.
            eventArg.Menu.AddItem(UiStrings.MENU_ITEM_CREATE_NEW_SYNC_FOLDER, Constants.VERB_OPEN_IN_DESKTOP, "Open in Renlenia Client.exe").SetBitmap(UiStrings.NewFolderIcon);
        }

        private void AddItemMenuItems(GetMenuitemsEventArgs eventArg)
        {
            // Only a single selected sandbox gets menu items; multi-selections and other item
            // types get none.
            if (eventArg.Children.Length == 1)
            {
                if (eventArg.Children[0] is not NsSandboxItem sandboxItem) return;

                // An empty FullPath means the sandbox has no local copy, so only web, info and
                // sync actions are offered.
                if (string.IsNullOrEmpty(sandboxItem.FullPath))
                {
                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_OPEN_IN_WEB_BROWSER, Constants.VERB_OPEN_IN_WEB_BROWSER, "Open in Web Browser");
                    // Basic info is offered for every sandbox except the default sync folder.
                    if (!sandboxItem.IsDefault)
                    {
                        eventArg.Menu.AddItem(UiStrings.MENU_ITEM_VIEW_BASIC_INFO, Constants.VERB_VIEW_BASIC_INFO, "View Basic Info");
                    }
                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_SYNC_TO_LOCAL, Constants.VERB_SYNC_TO_LOCAL, "Sync to Local");
                }
                else
                {
                    // A sandbox with a local copy gets the full menu, starting with explore, web,
                    // copy and, for non-default folders, basic info.
                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_EXPLORER, Constants.VERB_EXPLORER, "Explorer").DefaultItem = true;
                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_OPEN_IN_WEB_BROWSER, Constants.VERB_OPEN_IN_WEB_BROWSER, "Open in Web Browser");
                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_COPY, Constants.VERB_COPY, "copy").DefaultItem = true;
                    if (!sandboxItem.IsDefault)
                    {
                        eventArg.Menu.AddItem(UiStrings.MENU_ITEM_VIEW_BASIC_INFO, Constants.VERB_VIEW_BASIC_INFO, "View Basic Info");
                    }

                    // The sharing entry appears only for non-default folders. An owner of a
                    // private folder sees "Invite Friend"; otherwise owners, or users whose path
                    // ACL grants the manage capability, see "Set Permission". Both entries use the
                    // same verb, so OnExecuteMenuItem handles both with SetPermission.
                    if (!sandboxItem.IsDefault)
                    {
                        ShellMenuItem? inviteFriend = null;

                        if (sandboxItem.IsOwner && sandboxItem.IsPrivate)
                        {
                            inviteFriend = eventArg.Menu.AddItem(UiStrings.INVITE_FRIEND_TO_SYNC, Constants.VERB_INVITE_FRIEND_TO_SYNC, "Invite Friend to Sync");
                        }
                        else
                        {
                            // Because IsOwner is checked first, owners skip the ACL query over the
                            // pipe.
                            if (sandboxItem.IsOwner || CheckIfUserHavePermissionToSetPermission(sandboxItem.FullPath))
                            {
                                inviteFriend = eventArg.Menu.AddItem(UiStrings.MENU_ITEM_SET_PERMISSION, Constants.VERB_INVITE_FRIEND_TO_SYNC, "Set Permission");
                            }
                        }
                        // The icon is set only when one of the two entries was added.
                        inviteFriend?.SetBitmap(UiStrings.InviteFriendsIcon);
                    }

                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_ADD_BOOKMARK, Constants.VERB_ADD_BOOKMARK, "add bookmark").SetBitmap(UiStrings.BookMarkIcon);

                    // Cancel Join is offered only for shared folders the user joined but does not
                    // own.
                    if (!sandboxItem.IsPrivate)
                    {
                        if (!sandboxItem.IsOwner)
                        {
                            eventArg.Menu.AddItem(UiStrings.MENU_ITEM_CANCEL_JOIN, Constants.VERB_CANCEL_JOIN, "Cancel Join");
                        }
                    }

                    // Exactly one of Stop Sync or Sync to Local appears, chosen by whether the
                    // sandbox is synced to disk.
                    if (sandboxItem.IsSyncedToDisk)
                    {
                        eventArg.Menu.AddItem(UiStrings.MENU_ITEM_STOP_SYNC, Constants.VERB_CANCEL_SYNC, "Stop Sync");
                    }
                    else
                    {
                        eventArg.Menu.AddItem(UiStrings.MENU_ITEM_SYNC_TO_LOCAL, Constants.VERB_SYNC_TO_LOCAL, "Sync to Local");
                    }

                    eventArg.Menu.AddItem(UiStrings.MENU_ITEM_CREATE_DESKTOP_SHORTCUT, Constants.VERB_CREATE_DESKTOP_SHORTCUT, "Create Desktop Shortcut");
                }
            }
        }

        public override void OnExecuteMenuItem(ExecuteMenuitemsEventArgs eventArg)
        {
            if (eventArg.Children.Length == 1)
            {
                // This branch assumes the single selected child is an NsSandboxItem, as built by
                // this folder.
                var item = (NsSandboxItem)eventArg.Children[0];
                // Items with no local path fall back to the mirror location derived from their
                // name, so path-based verbs still get a path.
                var fullPath = string.IsNullOrEmpty(item.FullPath) ? MirrorHelper.GetSandboxMirrorLocation(item.Name) : item.FullPath;
                var sandboxId = item.SandboxId;
                switch (eventArg.MenuItem.Verb)
                {
                    case Constants.VERB_OPEN_IN_WEB_BROWSER:
                        {
                            // The sandbox is fetched again to get its magic value for the access
                            // URL; if it is no longer found, the method returns without
                            // refreshing.
                            SandboxInfo? sandboxInfo = NsExtPipeClient.Instance.GetSingleSandboxInfo(sandboxId);
                            if (sandboxInfo == null) return;
                            NsExtPipeClient.Instance.OpenSandboxAccessUrl(sandboxInfo.SandboxId, sandboxInfo.SandboxMagic);
                            break;
                        }
                    case Constants.VERB_INVITE_FRIEND_TO_SYNC:
                        {
                            NsExtPipeClient.Instance.SetPermission(fullPath);
                            break;
                        }
                    case Constants.VERB_ADD_BOOKMARK:
                        {
                            NsExtPipeClient.Instance.AddBookmark(fullPath);
                            break;
                        }
                    case Constants.VERB_SYNC_TO_LOCAL:
                        {
                            NsExtPipeClient.Instance.SyncToLocal(sandboxId);
                            break;
                        }
                    case Constants.VERB_CANCEL_JOIN:
                        {
                            NsExtPipeClient.Instance.CancelJoin(sandboxId);
                            break;
                        }
                    case Constants.VERB_CANCEL_SYNC:
                        {
                            NsExtPipeClient.Instance.CancelSync(sandboxId);
                            break;
                        }
                    case Constants.VERB_VIEW_BASIC_INFO:
                        {
                            NsExtPipeClient.Instance.ViewSyncFolderBasicInfo(fullPath);
                            break;
                        }
                    case Constants.VERB_CREATE_DESKTOP_SHORTCUT:
                        {
                            // Paths inside the mirror use the item's own absolute PIDL; other
                            // paths get a PIDL built from the file-system path.
                            IntPtr pidl = MirrorHelper.IsPathInMirror(fullPath) ? item.PidlAbsolute : ShellHelper.PIDLFromPath(fullPath);
                            string desktopFolderPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                            var filename = item.Name;
                            // The shortcut is named after the item and placed on the current
                            // user's desktop.
                            var lnkPath = Path.Combine(desktopFolderPath, filename + Constants.EXTENSION_NAME_LNK);
                            ShellLinkHelper.CreateShellLink(fullPath, pidl, lnkPath);
                            break;
                        }
                    default:
                        {
                            // An unknown verb throws, and the refresh below is then skipped.
                            throw new InvalidOperationException(UiStrings.UNRECOGNIZED_OPERATION + eventArg.MenuItem.Verb);
                        }
                }
            }
            else
            {
                // With no selection or several items selected, only the open-in-desktop verb does
                // anything; other verbs are ignored, though the view is still refreshed.
                switch (eventArg.MenuItem.Verb)
                {
                    case Constants.VERB_OPEN_IN_DESKTOP:
                        {
                            NsExtPipeClient.Instance.OpenRenleniaWebFromBrowser();
                            break;
                        }
                }
            }

            //Always refresh view to handle events like
            //User tries cancel sync a folder while desktop client is not running
            //Namespace extension detects, and refresh view
            RefreshView();
        }

        public override bool ShouldDoBackgroundEnumeration()
        {
            // Asks the library to enumerate children in the background, since enumeration makes
            // pipe calls.
            return true;
        }

        /// <summary>
        /// Asks the desktop client for the path's ACL and returns whether it includes the manage
        /// capability. An empty path returns false without a query; a query failure is logged at
        /// info level and also gives false.
        /// </summary>
        private static bool CheckIfUserHavePermissionToSetPermission(string fullPath)
        {
            if (string.IsNullOrEmpty(fullPath)) return false;
            try
            {
                var sandboxAcl = (SandboxACL.Caps)NsExtPipeClient.Instance.GetPathAcl(fullPath);
                return SandboxACL.HasManageCap(sandboxAcl);
            }
            catch (Exception ex)
            {
                _logger.Info($"Cannot get permission of: {fullPath}", ex);
            }
            return false;
        }

        /// <summary>
        /// Copy-hook entry point. The raw window handle is wrapped in a NativeWindow so the message
        /// box can be owned by it, and ReleaseHandle in the finally block detaches the wrapper
        /// without destroying the window. The DialogResult is cast to the numeric result: Yes is 6
        /// and Cancel is 2, the same values as the Win32 IDYES and IDCANCEL codes.
        /// </summary>
        public uint CopyCallback(IntPtr parentWindow, FileOperation fileOperation, uint flags,
                                 [MarshalAs(UnmanagedType.LPWStr), In] string source, uint sourceAttributes,
                                 [MarshalAs(UnmanagedType.LPWStr), In] string destination, uint destinationAttributes)
        {
            var window = new NativeWindow();
            window.AssignHandle(parentWindow);
            try
            {
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"{fileOperation} {source} {destination}");
                }
                var ret = CopyCallback(window, fileOperation, flags, source, sourceAttributes, destination,
                                destinationAttributes);
                if (_logger.IsDebugEnabled)
                {
                    _logger.Debug($"User picked: {ret}");
                }
                return (uint)ret;
            }
            finally
            {
                window.ReleaseHandle();
            }
        }

        /// <summary>
        /// Allows every operation except one: a move, while the desktop client is running, from
        /// inside the shared sandbox roots to a path outside them. That move is cancelled after a
        /// warning. An empty destination, any other operation type, or a client that is not running
        /// returns Yes at once.
        /// </summary>
        private DialogResult CopyCallback(IWin32Window parentWindow, FileOperation fileOperation, uint flags,
                                          string source, uint sourceAttributes, string destination,
                                          uint destinationAttributes)
        {
            if (string.IsNullOrEmpty(destination)) return DialogResult.Yes;

            if (fileOperation == FileOperation.Move)
            {
                if (!NsExtPipeClient.IsDesktopClientRunning()) return DialogResult.Yes;

                if (NsExtContext.Instance.IsPathInSharedSandboxRoots(source))
                {
                    if (!NsExtContext.Instance.IsPathInSharedSandboxRoots(destination))
                    {
                        // Passing 0 hides the parent window (SW_HIDE) before the warning box is
                        // shown.
                        WinAPIUtils.ShowWindow(parentWindow.Handle, 0);
                        MessageBox.Show(parentWindow, 
                                                     UiStrings.MESSAGE_BOX_TEXT_DETECT_MOVING_OUT_OF_SYNC_FOLDER,
                                                     UiStrings.MESSAGE_BOX_CAPTION_MOVING_FOLDER,
                                                     MessageBoxButtons.OK,
                                                     MessageBoxIcon.Warning);
                        return DialogResult.Cancel;
                    }
                }
            }
            return DialogResult.Yes;
        }

        /******************************
         *   Registry helper methods  *
         ******************************/

        /// <summary>
        /// Helper function used when (un)registering for COM.
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="verb">The verb to be displayed in the explorer.</param>
        /// <param name="menuText">The text to be displayed in the explorer's context menu.</param>
        private static void RegisterContextMenuHandler(Type type, string verb, string menuText)
        {
            try
            {
                // Approval is recorded before the key is written; any failure is logged and does
                // not stop the rest of registration.
                ComRegistrar.AddApprovedExtension(type, menuText);

                // Extend Folder Shell to support custom context menu.
                var subKey = "Folder\\shellex\\ContextMenuHandlers\\" + verb;

                using var key = Registry.ClassesRoot.CreateSubKey(subKey);
                // If the subkey cannot be created, the failure is logged and the CLSID is not
                // written.
                if (key == null)
                {
                    _logger.Warn($"Failed creating shell sub key: {subKey}");
                    return;
                }
                key.SetValue(string.Empty, type.GUID.ToString("B"));
            }
            catch (Exception ex)
            {
                _logger.Error("Error opening the registry handle", ex);
            }
        }

        /// <summary>
        /// Helper function used when (un)registering for COM.
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="verb">The verb for which the context menu is supported.</param>
        private static void UnregisterContextMenuHandler(Type type, string verb)
        {
            try
            {
                // Removes the approval and then the handler subkey; a missing subkey is ignored,
                // and any error is logged instead of thrown.
                ComRegistrar.RemoveApprovedExtension(type);

                // Remove Folder extension context menu
                using var key = Registry.ClassesRoot.OpenSubKey("Folder\\shellex\\ContextMenuHandlers", true);
                key?.DeleteSubKey(verb, false);
            }
            catch (Exception ex)
            {
                _logger.Error("Error opening the Folder handle", ex);
            }
        }
    }
}
