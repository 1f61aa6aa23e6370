/*
 * Turns a string into a self-contained JSON token and back. Encrypt AES-128-encrypts the UTF-8
 * text with a key that CalculateCipherKey derives on each call and a fresh IV. It stores a salted
 * BCrypt hash of the plaintext beside the ciphertext. Decrypt and IsValid both parse the JSON,
 * decrypt it with the same derived key and accept the result only when it matches that hash.
 * Decrypt returns the text or throws, while IsValid only reports true or false.
 */
using System;
using System.Linq;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Renlenia.Common.Helpers;
using SyvoNor.Utils;

namespace Renlenia.Common
{
    /// <summary>
    /// Opt-in serialization means only the three [JsonProperty] members make up the JSON, and
    /// Json.NET writes the byte arrays as base64 strings.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class EncryptedToken
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(EncryptedToken));

        private EncryptedToken()
        {
            // no op
        }

        [JsonProperty("checkSum")]
        public string CheckSum { get; private set; }

        [JsonProperty("cipherText")]
        public byte[] CipherText { get; private set; }

        /// <summary>
        /// A fresh IV for each token; a token written without one was encrypted with the key as its IV.
        /// </summary>
        [JsonProperty("iv")]
        public byte[] IV { get; private set; }

        /// <summary>
        /// 对数据进行解密
        /// </summary>
        /// <param name="cipherText">使用 <seealso cref="Encrypt(string)"/> 方法加密后的数据</param>
        /// <returns>解密后的数据</returns>
        /// <exception cref="FatalException">当解密出现问题时抛出，数据没有解密成功</exception>
        public static string Decrypt(string cipherText)
        {
            // This check runs outside the try, so a failing check is not wrapped in
            // FatalException.
            Preconditions.CheckArgument(!string.IsNullOrEmpty(cipherText));
            try
            {
                var encryptedToken = JsonConvert.DeserializeObject<EncryptedToken>(cipherText);
                var embedKey       = CalculateCipherKey();
                var decryptedToken =
                    StringUtils.UTF8BytesToString(
                        CipherUtils.AES128Decrypt(encryptedToken.CipherText, embedKey, encryptedToken.IV ?? embedKey));
                // The hash was made from the original plaintext, so a wrong key or altered
                // ciphertext that still decrypts without error is rejected here.
                if (!BCrypt.CheckPassword(decryptedToken, encryptedToken.CheckSum))
                {
                    throw new FatalException("Token damaged");
                }

                return decryptedToken;
            }
            catch (Exception ex)
            {
                // This also catches the "Token damaged" exception above and rewraps it with the
                // full input text in the message.
                throw new FatalException("error parsing EncryptecdToken: " + cipherText, ex);
            }
        }

        /// <summary>
        /// 对明文进行加密
        /// </summary>
        /// <param name="plainText">待加密的明文</param>
        /// <returns>密文</returns>
        /// <exception cref="FatalException">当加密出现问题时抛出</exception>
        public static string Encrypt(string plainText)
        {
            Preconditions.CheckArgument(!string.IsNullOrEmpty(plainText));
            try
            {
                var embedKey       = CalculateCipherKey();
                var iv             = CipherUtils.GenerateAES128IV();
                var encryptedToken = CipherUtils.AES128Encrypt(StringUtils.StringToUTF8Bytes(plainText), embedKey, iv);
                // A new salt on each call gives the same plaintext a different checksum every
                // time, just as the random IV does for the ciphertext.
                var checksum       = BCrypt.HashPassword(plainText, BCrypt.GenerateSalt());
                var json           = JsonConvert.SerializeObject(new EncryptedToken
                {
                    CheckSum   = checksum,
                    CipherText = encryptedToken,
                    IV         = iv
                });
                return json;
            }
            catch (Exception ex)
            {
                throw new FatalException("encrypt token failed: ", ex);
            }
        }

        /// <summary>
        /// 检查指定的 <paramref name="cipherText"/> 值是否有效
        /// </summary>
        public static bool IsValid(string cipherText)
        {
            // As in Decrypt, a null or empty input fails this check instead of returning false.
            Preconditions.CheckArgument(!string.IsNullOrEmpty(cipherText));

            try
            {
                var encryptedToken = JsonUtils.DeserializeObject<EncryptedToken>(cipherText);
                var embedKey       = CalculateCipherKey();
                var origToken =
                    StringUtils.UTF8BytesToString(CipherUtils.AES128Decrypt(encryptedToken.CipherText, embedKey,
                        encryptedToken.IV ?? embedKey));
                return BCrypt.CheckPassword(origToken, encryptedToken.CheckSum);
            }
            catch (Exception ex)
            {
                Log.Warn("check if token valid failed:", ex);
                return false;
            }
        }

        /// <summary>
        /// Hashes a fixed string joined with the value from DeviceUtils.GetSmBiosUuid(). If that
        /// value differs between encryption and decryption, the key differs and the token will not
        /// verify. SHA-256 yields 32 bytes, and the first 16 form the AES-128 key.
        /// </summary>
        private static byte[] CalculateCipherKey()
        {
            var fingerprint =
                HashAlgorithms.CalculateSha256(
                    StringUtils.StringToUTF8Bytes("YOUR_EMBED_AES128_KEY" + DeviceUtils.GetSmBiosUuid()));
            Preconditions.CheckState(fingerprint.Length >= 16);
            return fingerprint.Take(16).ToArray();
        }

        private const string EmbedAes128Key = "YOUR_EMBED_AES128_KEY";
    }
}
