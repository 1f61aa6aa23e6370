/*
 * Reads a small framed byte stream and returns its payload, optionally DES-decrypted and
 * optionally Deflate-decompressed. After three skipped bytes, a flag byte is inverted to choose
 * the steps. Decryption reads its IV and key from the stream, then fills one shared static buffer.
 * Inflation reads from that buffer, or from the raw input if nothing was decrypted, into a second
 * shared buffer. Both buffers are reused by every call, so DecodeSynchronized serializes calls
 * with a lock, and DecodeWithFallback retries without it when the lock path throws
 * HostProtectionException.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Cryptography;
using System.IO.Compression;

namespace App.Core
{
	/// <summary>
	/// Provides simple byte decryption and decompression functions.
	/// </summary>
	internal class StreamDecryptor
	{
        /// <summary>
        /// Lock object taken by DecodeSynchronized so only one caller at a time reuses the static
        /// buffers.
        /// </summary>
        private static readonly object SyncRoot;
        /// <summary>
        /// Sentinel int.MaxValue tells the presizing step to use the input stream length as the
        /// decrypt buffer capacity.
        /// </summary>
        private static readonly int DecryptBufferCapacity;
        /// <summary>
        /// Sentinel int.MinValue tells the presizing step to use twice the source length as the
        /// inflate buffer capacity.
        /// </summary>
        private static readonly int InflateBufferCapacity;
        /// <summary>
        /// Shared output of the decrypt step; each call rewinds it to position 0 and writes over
        /// it.
        /// </summary>
        private static readonly MemoryStream DecryptBuffer;
        private static readonly MemoryStream InflateBuffer;

        /// <summary>
        /// Sets the capacity sentinels and creates both buffers empty, so they grow as data is
        /// written.
        /// </summary>
        static StreamDecryptor()
        {
            DecryptBuffer = null;
            InflateBuffer = null;
            DecryptBufferCapacity = int.MaxValue;
            InflateBufferCapacity = int.MinValue;
            DecryptBuffer = new MemoryStream(0);
            InflateBuffer = new MemoryStream(0);
            SyncRoot = new object();
        }

		private static string GetAssemblyShortName(Assembly assembly)
		{
			string fullName = assembly.FullName;

			int index = fullName.IndexOf(',');
			if (index >= 0)
			{
				fullName = fullName.Substring(0, index);
			}
			return fullName;
		}

        /// <summary>
        /// Returns the 8 bytes of the assembly's public key token in the order they appear as hex,
        /// or null when there is no token, the value is "null", or parsing throws. For example, the
        /// text 0123456789abcdef parses to one long, BitConverter yields its bytes low byte first
        /// on a little-endian machine, and the reversal gives 01 23 45 67 89 ab cd ef.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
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

                // 15 is the length of the "PublicKeyToken=" marker, so the index now points at the
                // first character of the value.
                index += 15;

                // if the public token == "null", then there is no public key token
                if (fullName[index] != 'n' && fullName[index] != 'N')
                {
                    string hexToken = fullName.Substring(index, 16);

                    // convert the hex-encoded string into bytes
                    long token = long.Parse(hexToken, System.Globalization.NumberStyles.HexNumber);

                    byte[] tokenBytes = BitConverter.GetBytes(token);

                    // it was encoded backwards
                    System.Array.Reverse((System.Array)tokenBytes);

                    return tokenBytes;
                }
            }
            catch
            {
            }

            return null;
        }

        #region internal
        /// <summary>
        /// Runs DecodeStream under SyncRoot so concurrent callers cannot interleave writes into the
        /// shared buffers.
        /// </summary>
        internal static byte[] DecodeSynchronized(Stream input)
        {
            byte[] result;

            lock (SyncRoot)
            {
                result = DecodeStream(
                    97,
                    input);
            }

            return result;
        }

		/// <summary>
		/// If the locked path raises HostProtectionException, the same input is decoded directly
		/// without taking SyncRoot.
		/// </summary>
		internal static byte[] DecodeWithFallback(
			long seed, 
			Stream input)
		{
			try
			{
				return DecodeSynchronized(input);
			}
			catch (HostProtectionException)
			{
				return DecodeStream(
					97,
					input);
			}
		}

		internal static byte[] DecodeStream(
			long seed, 
			Stream input)
		{
			Stream source = input;
			MemoryStream result = null;

			int i;

			// Skips three header bytes (i runs 1, 2, 3); their values are not used.
			for (i = 1; i < 4; i++)
			{
				input.ReadByte();
			}
			// ReadByte returns -1 at end of stream, which becomes 0xFFFF here and 0 after
			// inversion, so neither step runs.
			ushort flags = (ushort)input.ReadByte();

			// The stored byte is inverted: for example 0xFD becomes 0xFF02, which sets bit 2
			// (decrypt) but not bit 8 (inflate).
			flags = (ushort)~flags;

			if ((flags & 2) != 0)
			{
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
				byte[] iv = new byte[8];

				input.Read(iv, 0, 8);
				des.IV = iv;

                byte[] key = new byte[8];
				input.Read(key, 0, 8);

				// An all-zero key in the stream means the key comes from the executing assembly's
				// public key token, which is null when the assembly has none.
				bool keyIsEmpty = true;

				foreach (byte keyByte in key)
				{
					if (keyByte != 0)
					{
						keyIsEmpty = false;
						break;
					}
				}

				if (keyIsEmpty)
				{
					key = GetPublicKeyToken(Assembly.GetExecutingAssembly());
				}

				des.Key = key;

				if (DecryptBuffer == null)
				{
					if (DecryptBufferCapacity == int.MaxValue)
					{
						DecryptBuffer.Capacity = (int)input.Length;
					}
					else
					{
						DecryptBuffer.Capacity = DecryptBufferCapacity;
					}
				}


				// Rewinding makes this call's plaintext start at offset 0 of the reused buffer.
				DecryptBuffer.Position = 0;

				{
					var decryptor = des.CreateDecryptor();

					{
						int inputBlockSize = decryptor.InputBlockSize;

						{
							byte[] outputBlock = new byte[decryptor.OutputBlockSize];

							{
								byte[] inputBlock = new byte[decryptor.InputBlockSize];

								{
									int position = (int)input.Position;

									{
										int written;

										// Full blocks are decrypted while more than one block
										// remains, leaving the last block for TransformFinalBlock,
										// which handles the final padding. For example, with
										// 8-byte blocks, a 44-byte input and position 20 after the
										// header, the blocks at 20 and 28 pass through the loop,
										// and the block at 36 is finished below.
										while ((position + inputBlockSize) < input.Length)
										{
											input.Read(inputBlock, 0, inputBlockSize);

											written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
											DecryptBuffer.Write(outputBlock, 0, written);

											position += inputBlockSize;
										}

										input.Read(inputBlock, 0,
											(int)(input.Length - position));

										{
											byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0,
												(int)(input.Length - position));
											DecryptBuffer.Write(finalBlock, 0, finalBlock.Length);

											// Inflation, if flagged, now reads the decrypted bytes
											// instead of the raw input.
											source = DecryptBuffer;
											source.Position = 0;

											result = DecryptBuffer;
										}
									}
								}
							}
						}
					}
				}
			}

			{
				if ((flags & 8) != 0)
				{
					if (InflateBuffer == null)
					{
						if (InflateBufferCapacity == int.MinValue)
						{
                            InflateBuffer.Capacity = (int) source.Length*2;
						}
						else
						{
                            InflateBuffer.Capacity = InflateBufferCapacity;
						}
					}

					InflateBuffer.Position = 0;
					// Inflation reads from source, which is either the raw input after the header
					// or the rewound decrypt buffer.
					DeflateStream inflater = new DeflateStream(source, CompressionMode.Decompress);

					int bufferSize = 1000;

					{
						byte[] buffer = new byte[bufferSize];
						int read;

						// Reading stops at the first read that returns fewer than 1000 bytes,
						// including 0.
						do
						{
							read = inflater.Read(buffer, 0, bufferSize);

							if (read > 0)
							{
								InflateBuffer.Write(buffer, 0, read);
							}
						} while (read >= bufferSize);

						result = InflateBuffer;
					}
				}

				// A null result means neither step ran, so the input from its current position,
				// just past the flag byte, is returned unchanged.
				if (result != null)
				{
					return result.ToArray();
				}
				else
				{
					byte[] remaining = new byte[input.Length - input.Position];
					input.Read(remaining, 0, remaining.Length);

					return remaining;
				}
			}
		}
        #endregion
	}
}
