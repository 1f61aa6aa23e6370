using System;

namespace A
{
    /// <summary>
    /// Reader of the encoded string table, which is not shipped.
    /// </summary>
    internal static class StringTable
    {
        internal static string c6d4d1f299ca90f68fbf7c78f9e4928c8(int offset)
        {
            throw new InvalidOperationException("The encoded string table is not shipped.");
        }
    }
}
