/*
 * Reads a framed payload from a seekable stream and returns its bytes, optionally DES-decrypting
 * and then deflate-inflating them. A four-byte header is skipped, and the next byte, bit-inverted,
 * holds the flags that choose the two stages. Decryption writes into one static buffer, which then
 * becomes the input to inflation, which writes into a second static buffer. Whichever stage ran
 * last supplies the returned array. Both buffers are shared by all calls, so DecodeLocked holds
 * the static lock object for the whole decode, and Decode retries without the lock if taking it
 * raises HostProtectionException.
 */
using System;
using System.IO;
using System.Security;
using System.Reflection;
using System.Globalization;

namespace A
{
    class StreamPayloadDecoder
    {
        /// <summary>
        /// Lock object that DecodeLocked holds while a decode uses the shared buffers.
        /// </summary>
        static readonly object signature;
        /// <summary>
        /// Capacity settings are read only when a buffer is null. int.MaxValue and int.MinValue
        /// select sizing from the input length instead of a fixed value.
        /// </summary>
        static readonly int decryptCapacity;
        static readonly int inflateCapacity;

        /// <summary>
        /// Output buffers reused by every call; each decode rewinds them to position 0 before
        /// writing.
        /// </summary>
        static readonly MemoryStream decryptBuffer;
        static readonly MemoryStream inflateBuffer;

        static StreamPayloadDecoder()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;

            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);

            signature = new object();
        }

        /// <summary>
        /// Returns the text before the first comma of the display name, so "Name, Culture=neutral"
        /// gives "Name". A name without a comma is returned whole.
        /// </summary>
        static string GetAssemblySimpleName(Assembly assembly)
        {
            string name = assembly.FullName;
            int index = name.IndexOf(',');

            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name;
        }

        /// <summary>
        /// Finds "PublicKeyToken=" in the display name in either casing shown and skips its 15
        /// characters. It parses the next 16 hex digits as a long and reverses the BitConverter
        /// bytes, so on a little-endian machine "0102030405060708" yields bytes 01 through 08 in
        /// written order. A token spelled null, a missing token, or any parse or range exception
        /// yields null.
        /// </summary>
        static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                string fullName = assembly.FullName;
                int index = fullName.IndexOf("PublicKeyToken=");

                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return null;
                }

                index += 15;

                // A token value that starts with n is the text null, not hex digits.
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return null;
                }

                string hex = fullName.Substring(index, 16);
                long token = Int64.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                byte[] bytes = BitConverter.GetBytes(token);
                Array.Reverse(bytes);

                return bytes;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Holds the lock for the entire decode, because both static buffers are rewound and
        /// overwritten inside DecodeCore.
        /// </summary>
        internal static byte[] DecodeLocked(Stream stream)
        {
            lock (signature)
            {
                return DecodeCore(97L, stream);
            }
        }

        /// <summary>
        /// Tries the locked path first. If that throws HostProtectionException, it decodes again
        /// through DecodeCore without taking the lock.
        /// </summary>
        internal static byte[] Decode(long marker, Stream stream)
        {
            try
            {
                return DecodeLocked(stream);
            }
            catch (HostProtectionException)
            {
                return DecodeCore(97L, stream);
            }
        }

        /// <summary>
        /// Uses the stream's Length and Position, so the stream must support seeking. After the
        /// header, flag bit 2 selects DES and bit 8 selects deflate. If neither stage runs, the
        /// rest of the stream is returned raw.
        /// </summary>
        internal static byte[] DecodeCore(long marker, Stream stream)
        {
            Stream source = stream;
            MemoryStream result = null;

            // 跳过 3 个字节
            for (int i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }

            // The flag byte is stored inverted. A raw 0xF5 becomes 0xFF0A, which sets both bit 2
            // and bit 8. At end of stream ReadByte gives -1, which becomes 0xFFFF, and inverting
            // that clears every flag, so no stage runs.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            if ((flags & 2) != 0)
            {
                // The encrypted layout after the flags is an 8-byte IV, then an 8-byte key, then
                // ciphertext up to the end of the stream.
                System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] iv = new byte[8];
                stream.Read(iv, 0, 8);
                des.IV = iv;
                byte[] key = new byte[8];
                stream.Read(key, 0, 8);
                bool keyIsEmpty = true;

                foreach (byte b in key)
                {
                    if (b != 0)
                    {
                        keyIsEmpty = false;
                        break;
                    }
                }

                // An all-zero key field makes the key come from the executing assembly's public
                // key token.
                if (keyIsEmpty)
                {
                    key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                des.Key = key;

                if (decryptBuffer == null)
                {
                    if (decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = decryptCapacity;
                    }
                }

                decryptBuffer.Position = 0L;
                System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
                int inputBlockSize = decryptor.InputBlockSize;
                byte[] outputBlock = new byte[decryptor.OutputBlockSize];
                byte[] inputBlock = new byte[decryptor.InputBlockSize];
                // Full blocks are transformed while more than one block remains, so the last block
                // goes to TransformFinalBlock, which handles padding. With 8-byte blocks and 24
                // ciphertext bytes, the loop runs twice and stops when position + 8 equals Length;
                // the final 8 bytes then go through TransformFinalBlock.
                int position = (int)stream.Position;
                int written;

                while (position + inputBlockSize < stream.Length)
                {
                    stream.Read(inputBlock, 0, inputBlockSize);
                    written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    decryptBuffer.Write(outputBlock, 0, written);
                    position += inputBlockSize;
                }

                stream.Read(inputBlock, 0, (int)(stream.Length - position));
                byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(stream.Length - position));
                decryptBuffer.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted bytes, rewound, become the inflation input; otherwise inflation
                // reads the original stream from just after the header.
                source = decryptBuffer;
                source.Position = 0L;
                result = decryptBuffer;
            }

            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)source.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0L;
                System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
                int chunkSize = 1000;
                byte[] chunk = new byte[chunkSize];
                int read;

                // Reads 1000-byte chunks and stops after the first read that returns fewer than
                // 1000 bytes.
                do
                {
                    read = inflater.Read(chunk, 0, chunkSize);

                    if (read > 0)
                    {
                        inflateBuffer.Write(chunk, 0, read);
                    }
                }
                while (read >= chunkSize);

                result = inflateBuffer;
            }

            // result holds the buffer of the last stage that ran. Without any stage, the bytes
            // after the header are copied out of the original stream.
            if (result != null)
            {
                return result.ToArray();
            }
            else
            {
                byte[] remaining = new byte[stream.Length - stream.Position];
                stream.Read(remaining, 0, remaining.Length);

                return remaining;
            }
        }
    }
}
