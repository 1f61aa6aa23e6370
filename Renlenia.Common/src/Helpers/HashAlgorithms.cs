using System.Security.Cryptography;
using System.Text;

namespace Renlenia.Common.Helpers
{
    public static class HashAlgorithms
    {
        public static byte[] CalculateSha256(byte[] data)
        {
            using (var sha = SHA256.Create())
            {
                // The result is a 32-byte digest.
                return sha.ComputeHash(data);
            }
        }

        /// <summary>
        /// The MD5 of the UTF-8 text as lower-case hex.
        /// </summary>
        public static string CalculateMd5HashString(string text)
        {
            using (var md5 = MD5.Create())
            {
                // Null text throws from GetBytes before hashing.
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                var sb = new StringBuilder(hash.Length * 2);
                foreach (var b in hash)
                {
                    // "x2" pads each byte to two digits, so 0x0A becomes "0a" and 16 bytes become
                    // 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
