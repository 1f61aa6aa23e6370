/*
 * Extracts and creates archives by launching an external 7-Zip executable in a hidden window
 * through ProcessUtils. The executable is located once, relative to the running assembly's
 * directory. The command-line arguments are built from string-table formats, with each path
 * wrapped by Quote.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using log4net;
using Pri.LongPath;

namespace SyvoNor.Utils
{
	public static class SevenZipUtils
    {
        private const string ZipArgumentsFormat = "a {0} {1}";
        private const string UnzipArgumentsFormat = "x {0} -o{1} -aoa";

        /// <summary>
        /// Resolved once at type initialization from the executing assembly's directory plus two
        /// string-table segments.
        /// </summary>
        private static readonly string SevenZipExecutablePath =
            System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), App.Core.EncodedStringTable.DecodeString(7231), App.Core.EncodedStringTable.DecodeString(7260));

        /// <summary>
        /// Throws FileNotFoundException before starting any process when the archive is missing.
        /// </summary>
        public static void Unzip(string sourceFilePath, string targetDirectoryPath)
        {
            if (!File.Exists(sourceFilePath))
            {
                throw new System.IO.FileNotFoundException(App.Core.EncodedStringTable.DecodeString(7102), sourceFilePath);
            }

            string arguments = string.Format(App.Core.EncodedStringTable.DecodeString(7171), Quote(sourceFilePath),
                Quote(targetDirectoryPath));

            ProcessUtils.StartProcessAndHandleException(new ProcessStartInfo(SevenZipExecutablePath, arguments)
            {
                WindowStyle = ProcessWindowStyle.Hidden
            }, true);
        }

        /// <summary>
        /// Unless containDirPrefixInArchive is true, a directory source gets a string-table suffix
        /// appended before archiving; file sources are passed unchanged.
        /// </summary>
        public static void Zip(string sourcePath, string targetPath, bool containDirPrefixInArchive = false)
        {
            if (!containDirPrefixInArchive)
            {
                if (Directory.Exists(sourcePath))
                {
                    sourcePath += App.Core.EncodedStringTable.DecodeString(7204);
                }
            }

            Zip(new[]{sourcePath}, targetPath);
        }

        /// <summary>
        /// Deletes any existing file at targetPath first, so each call starts with nothing at the
        /// target. All source paths are quoted and joined with a string-table separator into a
        /// single argument string.
        /// </summary>
        public static void Zip(IEnumerable<string> sourcePaths, string targetPath)
        {
            if (File.Exists(targetPath))
            {
                File.Delete(targetPath);
            }

            string arguments = string.Format(App.Core.EncodedStringTable.DecodeString(7209), Quote(targetPath), string.Join(App.Core.EncodedStringTable.DecodeString(4524), 
                sourcePaths.Select(Quote)));

            ProcessUtils.StartProcessAndHandleException(new ProcessStartInfo(SevenZipExecutablePath, arguments)
            {
                WindowStyle = ProcessWindowStyle.Hidden
            }, true);
        }

		/// <summary>
		/// Wraps the value on both sides with the same string-table entry; occurrences of that
		/// entry inside the value are not escaped.
		/// </summary>
		private static string Quote(string value)
		{
            return App.Core.EncodedStringTable.DecodeString(7228) + value + App.Core.EncodedStringTable.DecodeString(7228);
		}
	}
}
