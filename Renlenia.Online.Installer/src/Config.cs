/*
 * Holds the installer's fixed settings: download links for the two client builds, the expected
 * signer name, the error-reporting DSN and the log locations. The link properties are worked out
 * again on every read from IsRunInDemo and PackageServer, so either can be changed at run time
 * before a link is fetched.
 */
using System;
using System.Configuration;
using System.IO;

namespace Renlenia.Online.Installer
{
    public static class Config
    {
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/5";

        public const string WinFormsClientDownloadLink_Demo =
            "https://pkg-cdn-demo.example/static/exe/installer/RenleniaWindowsWinform_Full.exe";

        public const string WpfClientDownloadLink_Demo =
            "https://pkg-cdn-demo.example/static/exe/installer/RenleniaWindowsWPF_Full.exe";
        public const string DigitalSignatureSigner = "示例软件有限公司";

        /// <summary>
        /// The demo link is used only while IsRunInDemo is true; either way the result then passes
        /// through OnPackageServer.
        /// </summary>
        public static string WinFormsClientDownloadLink => OnPackageServer(
            IsRunInDemo
                ? WinFormsClientDownloadLink_Demo
                : "https://pkg-cdn.example/static/exe/installer/RenleniaWindowsWinform_Full.exe");

        public static string WpfClientDownloadLink => OnPackageServer(IsRunInDemo
            ? WpfClientDownloadLink_Demo
            : "https://pkg-cdn.example/static/exe/installer/RenleniaWindowsWPF_Full.exe");

        /// <summary>
        /// The package server's address (scheme, host and port), from the "PackageServer" setting in
        /// the program's .config. It takes the place of the links' own; without it they stay as they are.
        /// </summary>
        public static string PackageServer { get; set; } = ConfigurationManager.AppSettings["PackageServer"];

        /// <summary>
        /// Keeps only the link's path and query and puts them on PackageServer; since that path
        /// starts with a slash, any path inside PackageServer itself is dropped. A PackageServer
        /// that is not an absolute URI makes reading a link throw.
        /// </summary>
        private static string OnPackageServer(string link) =>
            string.IsNullOrEmpty(PackageServer)
                ? link
                : new Uri(new Uri(PackageServer), new Uri(link).PathAndQuery).ToString();

        public static bool IsRunInDemo { get; set; } = false;

        /// <summary>
        /// Sits under the current user's roaming application data folder, and both log files below
        /// are placed in it.
        /// </summary>
        public static readonly string LogsDir =
            Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                "RenleniaInstaller", "Logs");
        public static string InstallerLogFile = Path.Combine(LogsDir, "installer.log");
        public static string InstallErrorLogFile = Path.Combine(LogsDir, "install_error.log");
        public static long LogFileUploadSizeLimit = 524288;
    }
}
