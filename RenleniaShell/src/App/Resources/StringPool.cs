using System;

namespace App.Resources
{
    /// <summary>
    /// Reader of the extension's strings, which are kept by number in an encoded string table. That
    /// table is not shipped, so every read stops here.
    /// </summary>
    internal static class StringPool
    {
        internal static string ReadString(int id)
        {
            throw new InvalidOperationException("The encoded string table is not shipped (string " + id + ").");
        }
    }
}
