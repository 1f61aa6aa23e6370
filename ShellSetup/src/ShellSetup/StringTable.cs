using System;

namespace ShellSetup
{
    /// <summary>
    /// Reader of the program's hidden strings by number. The encoded table is not shipped, so
    /// every read fails.
    /// </summary>
    internal static class StringTable
    {
        internal static string Get(int offset)
        {
            throw new InvalidOperationException("The encoded string table is not shipped.");
        }
    }
}
