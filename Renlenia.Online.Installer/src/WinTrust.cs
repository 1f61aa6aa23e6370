using Mono.Security.Authenticode;

namespace Renlenia.Online.Installer
{
    public static class WinTrust
    {
        /// <summary>
        /// Checks the file's embedded Authenticode signature: the signed hash must match the file,
        /// and the signer's chain must end at a root the machine trusts. Mono's AuthenticodeDeformatter
        /// does the work; its Reason is 0 only when every step passed.
        /// </summary>
        public static bool VerifyEmbeddedSignature(string fileName)
        {
            AuthenticodeDeformatter deformatter = new AuthenticodeDeformatter(fileName);
            return deformatter.IsTrusted() && deformatter.Reason == 0;
        }
    }
}
