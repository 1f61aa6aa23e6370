using System;

namespace App.Core
{
    /// <summary>
    /// Reader of the library's encoded string table. The table is not shipped, so every lookup
    /// stops here.
    /// </summary>
    internal static class EncodedStringTable
    {
        internal static string DecodeString(int offset)
        {
            throw new InvalidOperationException("The encoded string table is not shipped.");
        }
    }
}
