/*
 * Reads a byte table once, from a manifest resource whose name is stored in Base64, and returns
 * strings from it by offset as length-prefixed UTF-16 text, interned.
 */
using System.Reflection;
using System.IO;

namespace DriverHost
{
    internal class EmbeddedStrings {
        internal static readonly byte[] data;

        static EmbeddedStrings() {
            if (null == EmbeddedStrings.data) {
                string s = "TnV0c3RvcmVEcml2ZXJTdmMk";
                byte[] b = System.Convert.FromBase64String(s);
                s = System.Text.Encoding.UTF8.GetString(b, 0, b.Length);

                Stream jpegFileStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(s);

                EmbeddedStrings.data = ResourceLoader.JpegFileStreamToByteArray(97L, jpegFileStream);
            }
        }

        internal static string GetString(int offset) {
            int length;
            byte first = data[offset];

            // The prefix is one, two or four bytes, chosen by its top bits: 0xxxxxxx holds 0–127,
            // 10 gives 14 bits (0x81 0x02 is 258), 11 gives 30 bits.
            if ((first & 0x80) == 0) {
                length = first;
                offset += 1;
            } else if ((first & 0x40) == 0) {
                length = ((first & 0x7F) << 8) | data[offset + 1];
                offset += 2;
            } else {
                length = ((first & 0x3F) << 24)
                    | (data[offset + 1] << 16)
                    | (data[offset + 2] << 8)
                    | data[offset + 3];
                offset += 4;
            }

            if (length < 1) {
                return string.Empty;
            }

            // Length counts bytes, so 258 bytes give 129 characters.
            string text = System.Text.Encoding.Unicode.GetString(data, offset, length);
            return string.Intern(text);
        }
    }
}
