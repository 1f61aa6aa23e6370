namespace SyvoNor.Utils
{
    public static class BinaryNumberUtils
    {
        /// <summary>
        /// The eight bytes of the value, most significant first.
        /// </summary>
        public static byte[] ToBigEndianBytes(long value)
        {
            var bytes = new byte[8];
            for (var i = 7; i >= 0; i--)
            {
                bytes[i] = (byte)value;
                value >>= 8;
            }
            return bytes;
        }
    }
}
