/*
 * Provides one-shot AES helpers in CBC mode with ISO 10126 padding, plus generators for random IVs
 * and keys. Each encrypt or decrypt call builds a new transform from the given key and IV, then
 * runs the whole byte range through it in one final-block call.
 */
using System.Security.Cryptography;

namespace SyvoNor.Utils {
	public class CipherUtils {
		public const int AES128_IV_LEN = 16;
		public const int AES128_KEY_LEN = 16;

		public static ICryptoTransform CreateAES128Transform(byte[] key, byte[] iv, bool encrypt) {
			using (var aes = new AesCryptoServiceProvider()) {
				aes.KeySize = AES128_KEY_LEN * 8;
				aes.BlockSize = 16 * 8;
				aes.Mode = CipherMode.CBC;
				// ISO 10126 padding always adds 1 to 16 bytes, so a 20-byte input encrypts to 32
				// bytes and a 32-byte input to 48. Decryption must use the same mode and padding.
				aes.Padding = PaddingMode.ISO10126;
				aes.Key = key;
				aes.IV = iv;

				return encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
			}
		}

		public static byte[] AES128Encrypt(byte[] data, int startIndex, int count, byte[] key, byte[] iv) {
			var transform = CreateAES128Transform(key, iv, true);
			return transform.TransformFinalBlock(data, startIndex, count);
		}

		public static byte[] AES128Encrypt(byte[] plainText, byte[] key, byte[] iv) {
			return AES128Encrypt(plainText, 0, plainText.Length, key, iv);
		}

		public static byte[] AES128Decrypt(byte[] data, int startIndex, int count, byte[] key, byte[] iv) {
			var transform = CreateAES128Transform(key, iv, false);
			return transform.TransformFinalBlock(data, startIndex, count);
		}

		public static byte[] AES128Decrypt(byte[] data, byte[] key, byte[] iv) {
			return AES128Decrypt(data, 0, data.Length, key, iv);
		}

		public static byte[] GenerateAES128IV() {
			using (var aes = new AesCryptoServiceProvider()) {
				aes.BlockSize = 16 * 8; // AES block size
				aes.GenerateIV();
				return aes.IV;
			}
		}

		public static byte[] GenerateRC4Key() {
			using (var aes = new AesCryptoServiceProvider()) {
				// Returns 32 newly generated random bytes, taken from the provider after it is set
				// to a 256-bit key size.
				aes.KeySize = 32 * 8; // AES key size
				aes.GenerateKey();
				return aes.Key;
			}
		}
	}
}
