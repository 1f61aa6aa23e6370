// Stand-in for MiscUtil's EndianBitConverter (Jon Skeet's MiscUtil library, not served by any
// registry here): only the big-endian members that the Rdiff code calls, handing on to
// System.BitConverter.
using System;

namespace MiscUtil.Conversion
{
    /// <summary>
    /// Converts values to and from big-endian bytes.
    /// </summary>
    public sealed class EndianBitConverter
    {
        private static readonly EndianBitConverter big = new EndianBitConverter();

        private EndianBitConverter()
        {
        }

        /// <summary>
        /// The big-endian (network order) converter.
        /// </summary>
        public static EndianBitConverter Big
        {
            get { return big; }
        }

        public byte[] GetBytes(int value)
        {
            return ToBigEndian(BitConverter.GetBytes(value));
        }

        public byte[] GetBytes(long value)
        {
            return ToBigEndian(BitConverter.GetBytes(value));
        }

        public void CopyBytes(int value, byte[] buffer, int index)
        {
            Buffer.BlockCopy(GetBytes(value), 0, buffer, index, 4);
        }

        public void CopyBytes(long value, byte[] buffer, int index)
        {
            Buffer.BlockCopy(GetBytes(value), 0, buffer, index, 8);
        }

        public int ToInt32(byte[] value, int startIndex)
        {
            return BitConverter.ToInt32(FromBigEndian(value, startIndex, 4), 0);
        }

        public long ToInt64(byte[] value, int startIndex)
        {
            return BitConverter.ToInt64(FromBigEndian(value, startIndex, 8), 0);
        }

        private static byte[] ToBigEndian(byte[] bytes)
        {
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        private static byte[] FromBigEndian(byte[] value, int startIndex, int count)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            if (startIndex < 0 || startIndex > value.Length - count)
            {
                throw new ArgumentOutOfRangeException("startIndex");
            }
            byte[] bytes = new byte[count];
            Buffer.BlockCopy(value, startIndex, bytes, 0, count);
            return ToBigEndian(bytes);
        }
    }
}
