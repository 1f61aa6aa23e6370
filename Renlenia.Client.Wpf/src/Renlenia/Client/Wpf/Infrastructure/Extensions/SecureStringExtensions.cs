/*
 * Converts between SecureString and string. The text is copied through an unmanaged BSTR, which is
 * zeroed and freed once it has been read.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Renlenia.Client.Wpf.Infrastructure.Extensions
{
    [SuppressUnmanagedCodeSecurity]
    public static class SecureStringExtensions
    {
        public static string AsString(this SecureString @this)
        {
            // Null or empty input returns an empty string without allocating a BSTR.
            if (@this == null || @this.Length == 0) return string.Empty;
            var bstr = IntPtr.Zero;
            try
            {
                bstr = Marshal.SecureStringToBSTR(@this);
                return Marshal.PtrToStringBSTR(bstr);
            }
            finally
            {
                // The guard skips the free when SecureStringToBSTR threw before assigning bstr.
                if (bstr != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(bstr);
            }
        }

        public static SecureString AsSecureString(this string @this)
        {
            // Null or empty input gives a new empty SecureString, never null.
            if (string.IsNullOrEmpty(@this)) return new SecureString();

            var secureString = new SecureString();
            Array.ForEach(@this.ToCharArray(), secureString.AppendChar);
            return secureString;
        }
    }
}
