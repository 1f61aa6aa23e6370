/*
 * Holds the decoded bytes of one embedded resource and reads length-prefixed UTF-16 strings from
 * it by byte offset. The static constructor loads the data once through
 * ResourceDecoder.DecodeSafe, using a resource name stored as Base64.
 */
using System;

namespace Internal
{
    internal class StringTable
    {
        internal static readonly byte[] Data;

        static StringTable()
        {
            if (Data == null)
            {
                String s = "VGVhLk5ldCQ=";
                byte[] arr = System.Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(arr, 0, arr.Length);
                System.IO.Stream stm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(s);
                Data = ResourceDecoder.DecodeSafe(97, stm);
            }
        }
        /// <summary>
        /// The top bits of the first byte pick the prefix size: 0xxxxxxx is a one-byte length up to
        /// 127, 10xxxxxx a 14-bit length over two bytes, and 11xxxxxx a 30-bit length over four.
        /// For example, 0x81 0x02 gives 258 bytes, which decode to 129 characters.
        /// </summary>
        internal static string ReadString(int offset)
        {
            int length = 0;
            if ((Data[offset] & 0x80) == 0x00)
            {
                length = Data[offset];
                offset++;
            }
            else if ((Data[offset] & 0x40) == 0x00)
            {
                length = (Data[offset] & ~0x80) << 8;
                length |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                length = (Data[offset] & ~0xC0) << 24;
                length |= Data[offset + 1] << 16;
                length |= Data[offset + 2] << 8;
                length |= Data[offset + 3];
                offset += 4;
            }
            if (length < 1)
            {
                return String.Empty;
            }
            String value = System.Text.Encoding.Unicode.GetString(Data, offset, length);
            // Interning makes repeated reads of the same text return one shared string instance.
            return string.Intern(value);
        }
    }
}
