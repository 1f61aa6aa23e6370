using System;
using System.IO;

namespace A
{
    /// <summary>
    /// Decoder of the embedded encoded payload, which is not shipped.
    /// </summary>
    internal static class Util
    {
        internal static byte[] FromStream(long key, Stream stream)
        {
            throw new InvalidOperationException("The encoded payload is not shipped.");
        }
    }
}
