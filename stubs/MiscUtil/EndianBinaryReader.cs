// Stand-in for MiscUtil's EndianBinaryReader (Jon Skeet's MiscUtil library, not served by any
// registry here): only the members that the Rdiff code calls, reading from a System.IO.Stream.
using System;
using System.IO;
using MiscUtil.Conversion;

namespace MiscUtil.IO
{
    /// <summary>
    /// Reads values from a stream in the byte order of the given converter. Disposing it closes
    /// the stream.
    /// </summary>
    public class EndianBinaryReader : IDisposable
    {
        private readonly EndianBitConverter bitConverter;
        private Stream stream;

        public EndianBinaryReader(EndianBitConverter bitConverter, Stream stream)
        {
            this.bitConverter = bitConverter;
            this.stream = stream;
        }

        /// <summary>
        /// One read of the underlying stream: may return fewer bytes than asked.
        /// </summary>
        public int Read(byte[] buffer, int index, int count)
        {
            CheckNotDisposed();
            return stream.Read(buffer, index, count);
        }

        public byte ReadByte()
        {
            CheckNotDisposed();
            int value = stream.ReadByte();
            if (value < 0)
            {
                throw new EndOfStreamException();
            }
            return (byte)value;
        }

        public int ReadInt32()
        {
            CheckNotDisposed();
            byte[] bytes = new byte[4];
            int total = 0;
            while (total < bytes.Length)
            {
                int read = stream.Read(bytes, total, bytes.Length - total);
                if (read == 0)
                {
                    throw new EndOfStreamException();
                }
                total += read;
            }
            return bitConverter.ToInt32(bytes, 0);
        }

        public void Dispose()
        {
            if (stream != null)
            {
                stream.Dispose();
                stream = null;
            }
        }

        private void CheckNotDisposed()
        {
            if (stream == null)
            {
                throw new ObjectDisposedException("EndianBinaryReader");
            }
        }
    }
}
