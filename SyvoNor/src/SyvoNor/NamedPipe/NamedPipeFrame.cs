using System;
using System.IO;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// One request or reply on a pipe. On the wire: the magic number (1 byte), the code (1 byte),
    /// the body length (Int32, little-endian), then the body. The frame carries its own length,
    /// so it reads the same from a byte-mode pipe as from a message-mode one.
    /// </summary>
    public class NamedPipeFrame
    {
        /// <summary>
        /// Magic number of the requests that clients send (AbstractNamedPipeClient's default).
        /// </summary>
        public const byte ClientMagicNumber = 0xEE;

        /// <summary>
        /// Magic number of the requests that the driver host sends.
        /// </summary>
        public const byte DriverHostMagicNumber = 0xED;

        private const int HeaderLength = 6;

        private static readonly byte[] EmptyBody = new byte[0];

        private readonly int _declaredBodyLength;

        private NamedPipeFrame(byte magicNumber, byte code, byte[] body, int declaredBodyLength)
        {
            MagicNumber = magicNumber;
            Code = code;
            Body = body;
            _declaredBodyLength = declaredBodyLength;
        }

        public byte MagicNumber { get; }

        public byte Code { get; }

        public byte[] Body { get; }

        public static NamedPipeFrame NewEmptyFrame(byte magicNumber, byte code)
        {
            return new NamedPipeFrame(magicNumber, code, EmptyBody, 0);
        }

        public static NamedPipeFrame NewFrameWithBody(byte magicNumber, byte code, byte[] body)
        {
            body = body ?? EmptyBody;
            return new NamedPipeFrame(magicNumber, code, body, body.Length);
        }

        /// <summary>
        /// A frame is valid when it carries a known magic number and its whole body arrived.
        /// </summary>
        public bool IsValid()
        {
            return (MagicNumber == ClientMagicNumber || MagicNumber == DriverHostMagicNumber)
                   && Body.Length == _declaredBodyLength;
        }

        public byte[] ToBytes()
        {
            var bytes = new byte[HeaderLength + Body.Length];
            bytes[0] = MagicNumber;
            bytes[1] = Code;
            var length = Body.Length;
            bytes[2] = (byte)length;
            bytes[3] = (byte)(length >> 8);
            bytes[4] = (byte)(length >> 16);
            bytes[5] = (byte)(length >> 24);
            Buffer.BlockCopy(Body, 0, bytes, HeaderLength, Body.Length);
            return bytes;
        }

        /// <summary>
        /// Reads one frame. A stream that ends inside the header throws; one that ends inside the
        /// body gives the bytes that came, and the frame is then not valid.
        /// </summary>
        public static NamedPipeFrame ReadFrom(Stream stream)
        {
            var header = new byte[HeaderLength];
            if (ReadFully(stream, header, HeaderLength) < HeaderLength)
            {
                throw new EndOfStreamException("The pipe closed before a whole frame header arrived.");
            }
            var declared = header[2] | (header[3] << 8) | (header[4] << 16) | (header[5] << 24);
            if (declared < 0)
            {
                throw new InvalidDataException("Negative frame body length: " + declared);
            }
            var body = new byte[declared];
            var read = ReadFully(stream, body, declared);
            if (read < declared)
            {
                Array.Resize(ref body, read);
            }
            return new NamedPipeFrame(header[0], header[1], body, declared);
        }

        private static int ReadFully(Stream stream, byte[] buffer, int count)
        {
            var total = 0;
            int read;
            while (total < count && (read = stream.Read(buffer, total, count - total)) > 0)
            {
                total += read;
            }
            return total;
        }
    }
}
