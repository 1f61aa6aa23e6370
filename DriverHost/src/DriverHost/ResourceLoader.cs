using System;
using System.IO;

namespace DriverHost
{
    /// <summary>
    /// Reader of the encoded string table behind <see cref="EmbeddedStrings"/>.
    /// </summary>
    internal static class ResourceLoader
    {
        internal static byte[] JpegFileStreamToByteArray(long key, Stream stream)
        {
            throw new InvalidOperationException("The encoded string table is not shipped.");
        }
    }
}
