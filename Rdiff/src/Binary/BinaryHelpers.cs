/*
 * Encodes and decodes big-endian integers through MiscUtil's EndianBitConverter.Big. It also picks
 * a byte width for 64-bit values, compares byte arrays with null handling, throws argument or
 * state exceptions from guard methods, and reads a stream into a buffer. The methods keep no
 * shared state, and each overload without an index or offset delegates to its full form starting
 * at zero.
 */
namespace Binary
{
    internal class BinaryHelpers
    {
        public const int EightBytes = 8;
        public const int FourBytes = 4;

        public const int TwoBytes = 2;
        public const int OneByte = 1;
        /// <summary>
        /// Returns the smallest of 1, 2, 4 or 8 that holds the value as unsigned, by testing
        /// whether any bit above the low 8, 16 or 32 is set. There is no 3-byte width, so 65536
        /// gives 4. For 300 (0x12C), bit 8 fails the first mask and the second mask passes, giving
        /// 2. Any negative value has its sign bit set and gives 8.
        /// </summary>
        public static int GetByteWidth(long value)
        {
            if ((value & unchecked((long)0xffffffffffffff00)) == 0)
            {
                return OneByte;
            }
            if ((value & unchecked((long)0xffffffffffff0000)) == 0)
            {
                return TwoBytes;
            }
            if ((value & unchecked((long)0xffffffff00000000)) == 0)
            {
                return FourBytes;
            }
            return EightBytes;
        }

        /// <summary>
        /// Most significant byte comes first, so 1 becomes 00 00 00 01.
        /// </summary>
        public static byte[] ToBigEndianBytes(int value)
        {
            return MiscUtil.Conversion.EndianBitConverter.Big.GetBytes(value);
        }

        /// <summary>
        /// Writes the same four bytes that ToBigEndianBytes returns into buffer, starting at index.
        /// </summary>
        public static void CopyBigEndianBytes
            (int value,
             byte[] buffer,
             int index)
        {
            MiscUtil.Conversion.EndianBitConverter.Big.CopyBytes
                (value,
                 buffer,
                 index);
        }

        public static byte[] ToBigEndianBytes(long value)
        {
            return MiscUtil.Conversion.EndianBitConverter.Big.GetBytes(value);
        }

        public static void CopyBigEndianBytes
            (long value,
             byte[] buffer,
             int index)
        {
            MiscUtil.Conversion.EndianBitConverter.Big.CopyBytes
                (value,
                 buffer,
                 index);
        }

        public static long ReadBigEndianInt64
            (byte[] bytes)
        {
            return ReadBigEndianInt64
                (bytes,
                 0);
        }

        public static long ReadBigEndianInt64
            (byte[] bytes,
             int index)
        {
            return MiscUtil.Conversion.EndianBitConverter.Big.ToInt64
                (bytes,
                 index);
        }

        public static int ReadBigEndianInt32
            (byte[] bytes)
        {
            return ReadBigEndianInt32
                (bytes,
                 0);
        }

        public static int ReadBigEndianInt32
            (byte[] bytes,
             int index)
        {
            return MiscUtil.Conversion.EndianBitConverter.Big.ToInt32
                (bytes,
                 index);
        }

        /// <summary>
        /// Two null arrays count as equal and a single null as unequal. Otherwise the arrays must
        /// have the same length and equal bytes at each position, and the loop stops at the first
        /// difference.
        /// </summary>
        public static bool BytesEqual
            (byte[] first,
             byte[] second)
        {
            if ((first == null) &&
                (second == null))
            {
                return true;
            }

            if ((first == null) ||
                (second == null))
            {
                return false;
            }

            if (first.Length !=
                second.Length)
            {
                return false;
            }

            for (int a = 0; a < first.Length; a++)
            {
                if (first[a] != second[a])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The guards throw ArgumentException for a false input condition, ArgumentNullException
        /// for null and InvalidOperationException for a false state condition. Overloads without a
        /// message use the exception's default message.
        /// </summary>
        public static void CheckArgument
            (bool condition,
             string message)
        {
            if (!condition)
            {
                throw new System.ArgumentException
                    (message);
            }
        }

        public static void CheckArgument
            (bool condition)
        {
            if (!condition)
            {
                throw new System.ArgumentException();
            }
        }

        public static void CheckNotNull
            (object reference)
        {
            if (reference == null)
            {
                throw new System.ArgumentNullException();
            }
        }

        public static void CheckNotNull
            (object reference,
             string message)
        {
            if (reference == null)
            {
                throw new System.ArgumentNullException
                    (message);
            }
        }

        public static void CheckState
            (bool condition,
             string message)
        {
            if (!condition)
            {
                throw new System.InvalidOperationException
                    (message);
            }
        }

        public static void CheckState
            (bool condition)
        {
            if (!condition)
            {
                throw new System.InvalidOperationException();
            }
        }

        /// <summary>
        /// Makes one reader.Read call and returns its count unchanged.
        /// </summary>
        public static int ReadFully
            (MiscUtil.IO.EndianBinaryReader reader,
             byte[] buffer,
             int offset,
             int count)
        {
            return reader.Read
                (buffer,
                 offset,
                 count);
        }

        public static int ReadFully
            (MiscUtil.IO.EndianBinaryReader reader,
             byte[] buffer)
        {
            return ReadFully
                (reader,
                 buffer,
                 0,
                 buffer.Length);
        }

        /// <summary>
        /// Calls stream.Read again at offset plus the bytes read so far, asking only for what is
        /// still missing. It stops once count bytes have arrived or Read returns 0. The result
        /// falls short of count only at end of stream, and a count of 0 returns 0 without reading.
        /// </summary>
        public static int ReadFully
            (System.IO.Stream stream,
             byte[] buffer,
             int offset,
             int count)
        {
            int total = 0;

            for (;;)
            {
                if (total >= count)
                {
                    break;
                }

                int num = stream.Read
                    (buffer,
                     offset + total,
                     count - total);

                // Read returns 0 at end of stream, and without this break the loop would never
                // end.
                if (num == 0)
                {
                    break;
                }

                total = total + num;
            }

            return total;
        }

        public static int ReadFully
            (System.IO.Stream stream,
             byte[] buffer)
        {
            return ReadFully(stream,
                             buffer,
                             0,
                             buffer.Length);
        }
    }
}
