using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using Path = Pri.LongPath.Path;

namespace Renlenia.Common.Helpers
{
    /// <summary>
    /// Shell shortcuts (.lnk files), written through the shell's ShellLink object.
    /// </summary>
    public static class ShellLinkHelper
    {
        /// <summary>
        /// CLSID of the shell's link object. new ShellLink() creates that COM object.
        /// </summary>
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        private class ShellLink
        {
        }

        /// <summary>
        /// Declared in vtable order.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        private interface IShellLinkW
        {
            /// <summary>
            /// pfd is an IntPtr so IntPtr.Zero can be passed.
            /// </summary>
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out short pwHotkey);
            void SetHotkey(short wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
            void Resolve(IntPtr hwnd, uint fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        /// <summary>
        /// Writes a shortcut at linkPath to the item: to its ID list when pidl is given (an item of
        /// the namespace extension has no file-system path), else to targetPath.
        /// </summary>
        public static void CreateShellLink(string targetPath, IntPtr pidl, string linkPath)
        {
            // The cast queries the object for IShellLinkW.
            var link = (IShellLinkW)new ShellLink();
            try
            {
                if (pidl != IntPtr.Zero)
                {
                    link.SetIDList(pidl);
                }
                else
                {
                    link.SetPath(targetPath);
                }
                // The working directory comes from targetPath even when the link points to pidl.
                var dir = Path.GetDirectoryName(targetPath);
                // An empty directory leaves the working directory unset.
                if (!string.IsNullOrEmpty(dir))
                {
                    link.SetWorkingDirectory(dir);
                }
                ((IPersistFile)link).Save(linkPath, true);
            }
            finally
            {
                // Releases the COM object as soon as saving ends, on success or exception.
                Marshal.ReleaseComObject(link);
            }
        }
    }
}
