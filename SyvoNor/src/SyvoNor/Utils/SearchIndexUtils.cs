/*
 * Adds an exclusion rule for an existing directory to the Windows Search catalog's crawl scope,
 * logging any failure at info level instead of throwing.
 */
using log4net;
using Microsoft.Search.Interop;
using System;
using System.Runtime.InteropServices;
using Pri.LongPath;

namespace SyvoNor.Utils
{
	public static class SearchIndexUtils
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SearchIndexUtils));
        public static void ExcludePathFromSystemSearchIndex(string path)
        {
            try
            {
                // Paths that are not existing directories are ignored without touching the search
                // catalog.
                if (!Pri.LongPath.Directory.Exists(path))
                {
                    return;
                }

                // The crawl scope manager takes URLs, so the local path is converted to a file
                // URI.
                string url = new Uri(path).AbsoluteUri;

                var searchManager = (CSearchManager)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid(App.Core.EncodedStringTable.DecodeString(6866))));
                var catalogManager = searchManager.GetCatalog(App.Core.EncodedStringTable.DecodeString(6939));

                var crawlScopeManager = catalogManager.GetCrawlScopeManager();
                // 0 as the include argument makes the rule an exclusion, and the following 1 lets
                // it override rules set on child paths.
                crawlScopeManager.AddUserScopeRule(url, 0, 1, 1);

                // Rule changes are persisted only when SaveAll is called.
                crawlScopeManager.SaveAll();

                return;
            }
            catch (Exception ex)
            {
                Log.Info(App.Core.EncodedStringTable.DecodeString(6962) + path, ex);
            }
        }
	}
}
