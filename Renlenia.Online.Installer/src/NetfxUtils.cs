using Microsoft.Win32;

namespace Renlenia.Online.Installer
{
    public static class NetfxUtils
    {
        /// <summary>
        /// .NET Framework 4.6.2 and later write a Release value of at least 394802 under this key.
        /// </summary>
        public static bool IsNet462OrLaterInstalled()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            {
                return key?.GetValue("Release") is int release && release >= 394802;
            }
        }
    }
}
