using System;
using System.Net;
using log4net;

namespace RenleniaClient.Upgrade
{
    public static class PrimitiveMethods
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PrimitiveMethods));

        /// <summary>
        /// Saves the file at url to filePath. Returns false, and logs, when the download fails.
        /// </summary>
        public static bool DownloadUpgradeFile(string url, string filePath)
        {
            try
            {
                using (var client = new WebClient())
                {
                    client.DownloadFile(url, filePath);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error("Failed downloading upgrade file " + url, ex);
                return false;
            }
        }
    }
}
