using System;

namespace Renlenia.Online.Installer
{
    /// <summary>
    /// Later Windows versions that report 6.2 without a manifest still pass this check.
    /// </summary>
    public static class OSInfoUtils
    {
        /// <summary>
        /// Windows 7 is Windows NT 6.1.
        /// </summary>
        public static bool IsWin7OrLater =>
            Environment.OSVersion.Platform == PlatformID.Win32NT
            && Environment.OSVersion.Version >= new Version(6, 1);
    }
}
