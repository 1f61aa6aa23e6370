using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace SyvoNor.Utils
{
    /// <summary>
    /// Win32 calls: file calls that also reach alternate data streams ("file:stream" paths), which
    /// System.IO does not open, and a few window and shell icon calls.
    /// </summary>
    public static class WinAPIUtils
    {
        /// <summary>
        /// Put before an absolute path so the wide-character Win32 calls take it unparsed and
        /// without the MAX_PATH limit.
        /// </summary>
        public const string UTF8_PREFIX = @"\\?\";

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern SafeFileHandle CreateFile(
            string fileName,
            [MarshalAs(UnmanagedType.U4)] FileAccess fileAccess,
            [MarshalAs(UnmanagedType.U4)] FileShare fileShare,
            IntPtr securityAttributes,
            [MarshalAs(UnmanagedType.U4)] FileMode creationDisposition,
            [MarshalAs(UnmanagedType.U4)] FileAttributes flagsAndAttributes,
            IntPtr templateFile);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteFile(string fileName);

        /// <summary>
        /// Returns -1 (INVALID_FILE_ATTRIBUTES) when the file or stream cannot be reached.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetFileAttributes(string fileName);

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FlushFileBuffers(SafeFileHandle handle);

        /// <summary>
        /// Lets the process dwProcessId bring a window to the foreground; the caller must be
        /// allowed to itself.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool AllowSetForegroundWindow(int dwProcessId);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// The shell's small icon for files of the given extension (".docx"), whether or not such
        /// a file exists.
        /// </summary>
        public static System.Drawing.Icon GetSmallIcon(string extension)
        {
            const uint FILE_ATTRIBUTE_NORMAL = 0x80;
            const uint SHGFI_ICON = 0x100;
            const uint SHGFI_SMALLICON = 0x1;
            const uint SHGFI_USEFILEATTRIBUTES = 0x10;
            var info = new SHFILEINFO();
            Shell32Utils.SHGetFileInfo(extension, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info),
                                       SHGFI_ICON | SHGFI_SMALLICON | SHGFI_USEFILEATTRIBUTES);
            if (info.hIcon == IntPtr.Zero)
            {
                throw new FileNotFoundException("The shell has no icon for " + extension);
            }
            try
            {
                return (System.Drawing.Icon)System.Drawing.Icon.FromHandle(info.hIcon).Clone();
            }
            finally
            {
                DestroyIcon(info.hIcon);
            }
        }
    }
}
