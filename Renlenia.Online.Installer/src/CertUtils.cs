using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using log4net;

namespace Renlenia.Online.Installer
{
    /// <summary>
    /// Makes sure the code-signing root certificate is in the machine's Trusted Root store. The
    /// downloaded client's signature can only be verified once that root is trusted.
    /// </summary>
    public static class CertUtils
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(CertUtils));
        public const string CodeSigningCAICACertThumbprint = "AFE5D244A8D1194230FF479FE2F897BBCD7A8CB4";

        /// <summary>
        /// 检查操作系统是否已安装 CodeSigning CA 证书，如未安装则安装它
        /// 从已验证数字签名文件的客户端文件“基本约束”报告看，仅有 USERTrust RSA CA 包含 CA 属性
        /// USERTrust RSA CA 是 COMODO RSA CA 的下级，当 CodeSigning 的 CA 恰好是 COMODO RSA 的情况下，便不会产生验签问题
        /// 已知 CodeSigning 证书使用的 CA 也包含 COMODO RSA CA，因此只需要验证并确保 COMODO RSA CA 是信任的令验签通过
        /// 由于已知已安装的 USERTrust RSA CA 一定会受 COMODO RSA Cert 信任链的影响，又因为 COMODO 不仅仅只有这一个下级所以这里判断和安装 COMODO RSA Cert
        /// </summary>
        /// <returns>
        /// 如果已验证已有证书则返回 true，
        /// 如果在操作系统证书存储中未找到目标证书则尝试从程序集资源安装它，
        /// 如安装成功则返回 true，失败则返回 false
        /// </returns>
        public static bool CheckAndInstallCodeSigningCA()
        {
            // The resource name and the thumbprint must describe the same certificate. If they
            // differ, the install would succeed but the next check would still find nothing.
            return CheckAndInstallCAInternal(
                "COMODO RSA Certification Authority.crt",
                CodeSigningCAICACertThumbprint
            );
        }

        /// <summary>
        /// 从资源文件中抽取并安装 Codesign CA 证书
        /// </summary>
        /// <param name="certFileName">CA 证书 DER 二进制格式的资源文件名</param>
        /// <param name="thumbprint">CA 证书指纹</param>
        /// <returns>如果成功安装则返回 true，否则返回 false</returns>
        private static bool CheckAndInstallCAInternal(string certFileName, string thumbprint)
        {
            try
            {
                Log.Info($"Checking if CA certificate already installed: {certFileName}...");

                // Writing to the LocalMachine Root store needs administrator rights. Without them,
                // Open or Add throws and the catch below returns false.
                X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadWrite);

                // validOnly is false so that the root is matched by thumbprint alone, whatever its
                // chain validation result.
                X509Certificate2Collection cs = store.Certificates.Find(
                    X509FindType.FindByThumbprint,
                    thumbprint,
                    false
                );
                if (cs.Count > 0)
                {
                    Log.Info("CA certificate already installed");
                    return true;
                }
                else
                {
                    Log.Info(
                        "CA certificate not found in the Trusted Root Certificate store, installing it now..."
                    );
                    // A missing resource or unreadable DER data throws here. The catch then turns
                    // it into a false result.
                    X509Certificate2 cert = new X509Certificate2(ReadCertData(certFileName));
                    store.Add(cert);
                    store.Close();
                    Log.Info("The CA certificate was successfully installed.");
                    return true;
                }
            }
            catch (Exception e)
            {
                // This is logged at Error level, so it also goes to Sentry as well as the log
                // file.
                Log.Error("Failed to check and install the CA certificate", e);
                return false;
            }
        }

        /// <summary>
        /// 在程序集资源中查询指定名称的资源并读取它
        /// </summary>
        /// <param name="resourceName">资源名称的结尾部分</param>
        /// <returns>找到的资源的二进制数据</returns>
        private static byte[] ReadCertData(string resourceName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] names = assembly.GetManifestResourceNames();
            foreach (string name in names)
            {
                // Manifest resource names carry a namespace or folder prefix, so the match is on
                // the name's suffix. The first name that ends this way wins.
                if (name.EndsWith(resourceName))
                {
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        return data;
                    }
                }
            }
            // The caller catches this exception and reports it as a failed install.
            throw new Exception("No embedded resource with the name: " + resourceName + " found");
        }
    }
}
