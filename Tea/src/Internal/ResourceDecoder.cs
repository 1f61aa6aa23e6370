/*
 * Turns a packed resource stream into plain bytes. The stream holds a four-byte header whose last
 * byte, bit-inverted, carries flags, followed by optional DES ciphertext and optional Deflate
 * data. DecodeStream writes into two static MemoryStreams that every call shares, so
 * DecodeSynchronized runs it under SyncRoot. DecodeSafe tries that locked path first and decodes
 * without the lock if the host throws HostProtectionException. When the key bytes in the stream
 * are all zero, the DES key comes from the executing assembly's public key token, which
 * GetPublicKeyToken parses from the assembly's full name.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Security.Cryptography;

namespace Internal
{
    internal class ResourceDecoder
    {
        /// <summary>
        /// Tested against the inverted flag byte. Bit 2 selects decryption and bit 8 selects
        /// decompression, and both may be set.
        /// </summary>
        private const UInt16 EncryptedFlag = 2;
        private const UInt16 CompressedFlag = 8;

        /// <summary>
        /// Serializes use of the two shared output streams below.
        /// </summary>
        private static readonly System.Object SyncRoot;

        private static readonly Int32 DecryptedCapacity;
        private static readonly Int32 DecompressedCapacity;
        private static readonly MemoryStream DecryptedStream = null;
        private static readonly MemoryStream DecompressedStream = null;
        private static readonly Byte Reserved;
        static ResourceDecoder()
        {
            DecryptedStream = null;
            DecompressedStream = null;
            DecryptedCapacity = Int32.MaxValue;
            DecompressedCapacity = Int32.MinValue;
            DecryptedStream = new MemoryStream(0);
            DecompressedStream = new MemoryStream(0);
            SyncRoot = new System.Object();
        }
        private static String GetAssemblyShortName(Assembly assembly)
        {
            String fullName = assembly.FullName;
            var index = fullName.IndexOf(',');
            if (index >= 0)
            {
                fullName = fullName.Substring(0, index);
            }
            return fullName;
        }
        /// <summary>
        /// Parses the 16 hex digits after "PublicKeyToken=" (15 characters, hence the skip) into 8
        /// bytes, reversing them so that on little-endian machines "0123456789abcdef" yields 01 23
        /// 45 67 89 AB CD EF. Returns null when the token is "null" or absent, or when parsing
        /// fails.
        /// </summary>
        private static Byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {
                String fullName = assembly.FullName;
                var index = fullName.IndexOf("PublicKeyToken=");
                if (index < 0)
                {
                    index = fullName.IndexOf("publickeytoken=");
                }

                if (index < 0)
                {
                    return (null);
                }

                index += 15;
                if (fullName[index] == 'n' || fullName[index] == 'N')
                {
                    return (null);
                }

                String tokenText = fullName.Substring(index, 16);
                Int64 token = Int64.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
                Byte[] tokenBytes = BitConverter.GetBytes(token);
                Array.Reverse(tokenBytes);
                return (tokenBytes);
            }
            catch
            {
            }
            return (null);
        }
        internal static Byte[] DecodeSynchronized(Stream input)
        {
            Byte[] result;
            {
                lock (SyncRoot)
                {
                    result = DecodeStream(97, input);
                }
            }
            return result;
        }
        /// <summary>
        /// On HostProtectionException from the locked call, it decodes again without the lock on
        /// the same input stream.
        /// </summary>
        internal static Byte[] DecodeSafe(Int64 seed, Stream input)
        {
            try
            {
                return DecodeSynchronized(input);
            }
            catch (System.Security.HostProtectionException)
            {
            }
            return DecodeStream(97, input);
        }
        internal static Byte[] DecodeStream(Int64 seed, Stream input)
        {
            Stream source = input;
            MemoryStream output = null;
            // Skips three header bytes. The fourth holds the flags inverted, so a stored 0xFD
            // becomes 0x02 and selects decryption only.
            for (Int32 i = 1; i < 4; i++)
            {
                var skipped = input.ReadByte();
            }
            UInt16 flags = (UInt16) input.ReadByte();
            flags = (UInt16) ~flags;
            if ((flags & EncryptedFlag) != 0)
            {
                var csp = new DESCryptoServiceProvider();
                // The 8-byte IV and then the 8-byte key follow the header, so the ciphertext
                // starts at byte 20.
                Byte[] iv = new Byte[8];
                var ivRead = input.Read(iv, 0, 8);
                csp.IV = iv;

                Byte[] key = new Byte[8];
                var keyRead = input.Read(key, 0, 8);
                Boolean isEmptyKey = true;
                foreach (Byte keyByte in key)
                {
                    if (keyByte != 0)
                    {
                        isEmptyKey = false;
                        break;
                    }
                }

                // When the key read from the stream is all zero bytes, the public key token is
                // used as the key instead.
                if (isEmptyKey)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    key = GetPublicKeyToken(assembly);
                }

                csp.Key = key;
                ICryptoTransform ctor = csp.CreateDecryptor();
                // Rewinding reuses the shared buffer from earlier calls.
                DecryptedStream.Position = 0;
                Int32 inputBlockSize = ctor.InputBlockSize;
                Int32 outputBlockSize = ctor.OutputBlockSize;
                Byte[] outputBlock = new Byte[ctor.OutputBlockSize];
                Byte[] inputBlock = new Byte[ctor.InputBlockSize];
                Int32 position = (Int32) input.Position;
                // The strict less-than keeps the last 1 to 8 bytes back for TransformFinalBlock,
                // which strips padding. With a length of 44, the blocks at 20 and 28 go through
                // TransformBlock and the block at 36 is final.
                while (position + inputBlockSize < (Int32) input.Length)
                {
                    var blockRead = input.Read(inputBlock, 0, inputBlockSize);
                    var transformed = ctor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                    DecryptedStream.Write(outputBlock, 0, transformed);
                    position += inputBlockSize;
                }

                var lastRead = input.Read(inputBlock, 0, (Int32) input.Length - (Int32) position);
                Byte[] finalBlock = ctor.TransformFinalBlock(inputBlock, 0,
                    (Int32) input.Length - (Int32) position);
                DecryptedStream.Write(finalBlock, 0, finalBlock.Length);
                // The decrypted bytes become the source for decompression, so data with both flags
                // is decrypted first and then inflated.
                source = DecryptedStream;
                source.Position = 0;
                output = DecryptedStream;
            }

            if ((flags & CompressedFlag) != 0)
            {
                var deflateStream = new DeflateStream(source, CompressionMode.Decompress);
                const Int32 bufferSize = 1000;
                Byte[] buffer = new Byte[bufferSize];
                Int32 read = 0;

                DecompressedStream.Position = 0;
                while (true)
                {
                    read = deflateStream.Read(buffer, 0, bufferSize);
                    if (read > 0)
                    {
                        DecompressedStream.Write(buffer, 0, read);
                    }

                    // A read shorter than the 1000-byte buffer is taken as the end of the data.
                    if (read < bufferSize)
                    {
                        break;
                    }
                }

                output = DecompressedStream;
            }

            if (output != null)
            {
                return output.ToArray();
            }
            else
            {
                // With neither flag set, the bytes after the four-byte header are returned
                // unchanged.
                Byte[] remaining = new Byte[(Int32) input.Length - (Int32) input.Position];
                input.Read(remaining, 0, remaining.Length);
                return remaining;
            }
        }
    }
}
