// Stand-in for MiscUtil's EndianBinaryWriter (Jon Skeet's MiscUtil library, not served by any
// registry here): only the members that the Rdiff code calls, writing to a System.IO.Stream.
using System;
using System.IO;
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// Writes values to a stream in the byte order of the given converter. Disposing it flushes
    /// and closes the stream.
    /// </summary>
    public class EndianBinaryWriter : IDisposable
    {
        private readonly EndianBitConverter bitConverter;
        private Stream stream;

        public EndianBinaryWriter(EndianBitConverter bitConverter, Stream stream)
        {
            this.bitConverter = bitConverter;
            this.stream = stream;
        }

        public void Write(int value)
        {
            Write(bitConverter.GetBytes(value));
        }

        public void Write(byte[] value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (stream == null)
            {
                throw new ObjectDisposedException("EndianBinaryWriter");
            }
            stream.Write(value, 0, value.Length);
        }

        public void Dispose()
        {
            if (stream != null)
            {
                stream.Flush();
                stream.Dispose();
                stream = null;
            }
        }
    }
}
