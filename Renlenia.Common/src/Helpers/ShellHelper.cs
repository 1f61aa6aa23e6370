using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SyvoNor.Utils;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common.Helpers
{
    /// <summary>
    /// The Explorer side of the client: where the namespace extension is shown, shell
    /// notifications, item ID lists, the shell's own context menu and opening files.
    /// </summary>
    public static class ShellHelper
    {
        /// <summary>
        /// The client keeps the chosen target in this value of the current user's settings.
        /// </summary>
        private const string SettingsKey = @"Software\Renlenia";
        private const string NamespaceExtTargetValue = "NamespaceExtTarget";

        private const int SHCNE_UPDATEDIR = 0x00001000;
        private const int SHCNE_ASSOCCHANGED = 0x08000000;
        private const uint SHCNF_IDLIST = 0x0000;
        private const uint SHCNF_PATHW = 0x0005;

        /// <summary>
        /// Where the namespace extension is shown, as last read by RefreshNamespaceExtTarget.
        /// </summary>
        public static NamespaceExtTarget NamespaceExtTarget { get; private set; } = ReadNamespaceExtTarget();

        /// <summary>
        /// Reads the target again (after SignedInUsers.Reload): the client's setting while an
        /// account is signed in, else My Computer. With notifyShell, a change is announced to the
        /// shell so Explorer redraws.
        /// </summary>
        public static void RefreshNamespaceExtTarget(bool notifyShell)
        {
            var target = ReadNamespaceExtTarget();
            var changed = target != NamespaceExtTarget;
            NamespaceExtTarget = target;
            if (changed && notifyShell)
            {
                SHChangeNotify(SHCNE_ASSOCCHANGED, SHCNF_IDLIST, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private static NamespaceExtTarget ReadNamespaceExtTarget()
        {
            if (SignedInUsers.Accounts.Count == 0)
            {
                return NamespaceExtTarget.MyComputer;
            }
            using (var key = Registry.CurrentUser.OpenSubKey(SettingsKey, false))
            {
                var value = key?.GetValue(NamespaceExtTargetValue);
                return value is int target && Enum.IsDefined(typeof(NamespaceExtTarget), target)
                    ? (NamespaceExtTarget)target
                    : NamespaceExtTarget.MyComputer;
            }
        }

        /// <summary>
        /// Tells the shell that the desktop's content changed, so the root shown there is listed
        /// again.
        /// </summary>
        public static void RefreshDesktopNamespaceRoot()
        {
            var desktop = Marshal.StringToHGlobalUni(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            try
            {
                SHChangeNotify(SHCNE_UPDATEDIR, SHCNF_PATHW, desktop, IntPtr.Zero);
            }
            finally
            {
                Marshal.FreeHGlobal(desktop);
            }
        }

        /// <summary>
        /// The absolute item ID list of a file-system path; the caller frees it (ILFree).
        /// </summary>
        public static IntPtr PIDLFromPath(string path)
        {
            return ILCreateFromPath(path);
        }

        /// <summary>
        /// The shell's own IContextMenu for the named items of one folder, or with no items (null)
        /// the folder's own background menu, as a COM pointer the caller owns.
        /// </summary>
        public static IntPtr GetNativeContextMenu(string folderPath, IEnumerable<string> relativePaths)
        {
            var absolute = new List<IntPtr>();
            var folderPidl = ILCreateFromPath(folderPath);
            if (folderPidl == IntPtr.Zero)
            {
                throw new ArgumentException("The shell does not know " + folderPath, nameof(folderPath));
            }
            IShellFolder desktop = null;
            IShellFolder folder = null;
            try
            {
                Marshal.ThrowExceptionForHR(SHGetDesktopFolder(out desktop));
                var iidFolder = typeof(IShellFolder).GUID;
                var result = desktop.BindToObject(folderPidl, IntPtr.Zero, ref iidFolder, out folder);
                Marshal.ThrowExceptionForHR((int)result);
                if (relativePaths == null)
                {
                    var iidMenu = typeof(IContextMenu).GUID;
                    Marshal.ThrowExceptionForHR(folder.CreateViewObject(IntPtr.Zero, ref iidMenu, out var background));
                    return background;
                }
                foreach (var name in relativePaths)
                {
                    var pidl = ILCreateFromPath(Path.Combine(folderPath, name));
                    if (pidl == IntPtr.Zero)
                    {
                        throw new ArgumentException("The shell does not know " + name, nameof(relativePaths));
                    }
                    absolute.Add(pidl);
                }
                // GetUIObjectOf takes the items' ID lists relative to the folder: their last part.
                var children = absolute.Select(ILFindLastID).ToArray();
                folder.GetUIObjectOf(IntPtr.Zero, (uint)children.Length, children, typeof(IContextMenu).GUID, 0, out var menu);
                return menu;
            }
            finally
            {
                absolute.ForEach(ILFree);
                ILFree(folderPidl);
                if (folder != null) Marshal.ReleaseComObject(folder);
                if (desktop != null) Marshal.ReleaseComObject(desktop);
            }
        }

        /// <summary>
        /// Opens a local file the way the shell does; OpenWith shows the shell's "Open with" dialog.
        /// </summary>
        public static void OpenTargetFile(string path, FileOpenType openType)
        {
            if (openType == FileOpenType.OpenWith)
            {
                Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + path);
                return;
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        [DllImport("shell32.dll")]
        private static extern void SHChangeNotify(int wEventId, uint uFlags, IntPtr dwItem1, IntPtr dwItem2);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "ILCreateFromPathW")]
        private static extern IntPtr ILCreateFromPath(string pszPath);

        [DllImport("shell32.dll")]
        private static extern IntPtr ILFindLastID(IntPtr pidl);

        [DllImport("shell32.dll")]
        private static extern void ILFree(IntPtr pidl);

        [DllImport("shell32.dll")]
        private static extern int SHGetDesktopFolder(out IShellFolder ppshf);
    }
}
