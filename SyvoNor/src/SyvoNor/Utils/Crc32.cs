namespace SyvoNor.Utils
{
    /// <summary>
    /// CRC-32 (IEEE 802.3) of a byte array, as stored beside alternate data streams.
    /// </summary>
    public static class Crc32
    {
        public static uint Compute(byte[] bytes)
        {
            return Force.Crc32.Crc32Algorithm.Compute(bytes);
        }
    }
}
