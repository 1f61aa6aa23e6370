using System.IO;
using System.Security.Cryptography;
using SyvoNor.Utils;

namespace Renlenia.Common.Helpers
{
    /// <summary>
    /// Remote wipe of a sync folder: its files are made unreadable with the key that the server
    /// handed out for the folder (Property.PROPERTY_KEY_REMOTE_WIPE_KEY).
    /// </summary>
    public static class RemoteWipeHelper
    {
        /// <summary>
        /// Encrypts every file under the folder's local path in place with AES (CipherUtils): the
        /// file then holds a fresh IV followed by the ciphertext, so only the key opens it again.
        /// Throws on the first file that fails.
        /// </summary>
        public static void WipeSandboxByEncryption(NSSandbox sandbox, byte[] key)
        {
            Preconditions.CheckNotNull(sandbox);
            Preconditions.CheckNotNull(key);
            foreach (var file in Directory.GetFiles(sandbox.LocalAbsPath, "*", SearchOption.AllDirectories))
            {
                EncryptFileInPlace(file, key);
            }
        }

        private static void EncryptFileInPlace(string file, byte[] key)
        {
            IOUtils.RemoveFileReadonlyAttribute(file);
            var iv = CipherUtils.GenerateAES128IV();
            var tmpFile = file + ".wipe";
            try
            {
                using (var input = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (var output = new FileStream(tmpFile, FileMode.Create, FileAccess.Write))
                {
                    output.Write(iv, 0, iv.Length);
                    using (var crypto = new CryptoStream(output, CipherUtils.CreateAES128Transform(key, iv, true),
                        CryptoStreamMode.Write))
                    {
                        input.CopyTo(crypto);
                    }
                }

                // The ciphertext is written over the file's own bytes, so no plain copy stays
                // behind under the file's name.
                using (var cipher = new FileStream(tmpFile, FileMode.Open, FileAccess.Read))
                using (var target = new FileStream(file, FileMode.Open, FileAccess.Write))
                {
                    cipher.CopyTo(target);
                    target.SetLength(cipher.Length);
                    target.Flush(true);
                }
            }
            finally
            {
                IOUtils.DeleteFileQuietly(tmpFile);
            }
        }
    }
}
