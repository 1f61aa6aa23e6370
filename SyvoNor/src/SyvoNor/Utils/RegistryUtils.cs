using Microsoft.Win32;

namespace SyvoNor.Utils
{
    public static class RegistryUtils
    {
        private const string ExplorerAdvancedKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Advanced";

        /// <summary>
        /// Explorer's "Hide extensions for known file types" setting of the current user; Windows
        /// hides them while the value is not set.
        /// </summary>
        public static bool IsHideFileExtEnabled()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(ExplorerAdvancedKey, false))
            {
                var value = key?.GetValue("HideFileExt", 1);
                return !(value is int hide) || hide != 0;
            }
        }
    }
}
