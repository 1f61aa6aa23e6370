using System.Collections.Generic;
using Microsoft.Win32;

namespace SyvoNor.Utils
{
    /// <summary>
    /// The accounts signed in to the desktop client for the current Windows user, as the client
    /// lists them: one value per account under HKCU\Software\Renlenia\SignedInUsers.
    /// </summary>
    public static class SignedInUsers
    {
        private const string SignedInUsersKey = @"Software\Renlenia\SignedInUsers";

        private static volatile IReadOnlyCollection<string> _accounts = Read();

        public static IReadOnlyCollection<string> Accounts => _accounts;

        /// <summary>
        /// Reads the list again, after the client signed someone in or out.
        /// </summary>
        public static void Reload()
        {
            _accounts = Read();
        }

        private static IReadOnlyCollection<string> Read()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(SignedInUsersKey, false))
            {
                return key == null ? new string[0] : key.GetValueNames();
            }
        }
    }
}
