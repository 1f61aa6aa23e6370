/*
 * Supplies every user-facing string of the installer in either Chinese or English, chosen once
 * from the UI culture of whichever thread first touches the class. Because the culture check runs
 * in a static initializer, later changes to the thread's culture are not picked up; each property
 * then just returns one of two literals. Strings with placeholders keep the same slots in both
 * languages, so a single string.Format call fills either version.
 */
using System.Threading;

namespace Renlenia.Online.Installer
{
    /// <summary>
    /// 简易国际化工具类
    /// 检查当前用户界面地区ID并将简体中文键替换为对应的英语字符串
    /// 因为该项目仅有这些个字符串需要国际化，所以只好这样出此下策
    /// </summary>
    static class Localization
    {
        /// <summary>
        /// Only an LCID of exactly 0x0804 selects Chinese; every other culture falls back to
        /// English.
        /// </summary>
        private static readonly bool IsChinese = (Thread.CurrentThread.CurrentUICulture.LCID == 0x0804);
        
        public static string DialogTitleText => IsChinese ? "坚果云安装器" : "Renlenia Installer";
        public static string PreparingToDownload => IsChinese ? "正在准备下载坚果云客户端..." : "Preparing to download Renlenia client...";
        /// <summary>
        /// Slot {0} is meant for the percentage downloaded and {1} for an already formatted size,
        /// with the per-second suffix written into the text itself.
        /// </summary>
        public static string ProgressDownloadingText => IsChinese ? "正在下载坚果云客户端... 已下载：{0}%  速度：{1}/s" : "Downloading Renlenia client... downloaded: {0}%  speed: {1}/s";
        public static string InstallingText => IsChinese ? "正在安装坚果云客户端..." : "Installing Renlenia client...";
        public static string VerifyingDownloadedFileText => IsChinese ? "正在验证已下载文件..." : "Verifying downloaded file...";
        public static string InstallSuccess => IsChinese ? "安装成功" : "Install success";
        /// <summary>
        /// This and DownloadFailed take the error text in {0}.
        /// </summary>
        public static string InstallFailed => IsChinese ? "安装失败：{0}" : "Install failed: {0}";
        public static string DownloadFailed => IsChinese ? "下载失败：{0}" : "Download failed: {0}";
        public static string ContactService => IsChinese ? "如有问题，请联系坚果云客服。" : "If you have any questions, please contact Customer Support.";
        public static string NetworkDisconnected => IsChinese ? "无法连接至服务器，请检查您的网络设置后重试。" : "Server cannot be connected, please check your network settings and retry.";
        public static string CancelInstallTipTitle => IsChinese ? "取消安装客户端" : "Cancel installation";
        public static string CancelInstallTipContent => IsChinese ? "您确定要取消安装坚果云客户端吗？" : "Are you sure you want to cancel installation?";
        public static string SignatureNotValid => IsChinese ? "文件签名无效，请尝试重新下载。" : "Signature of the downloaded file is invalid, please try download it again.";
        public static string UnableVerifySignature => IsChinese ? "无法验证已下载文件的签名，请与客服联系寻求帮助。" : "Unable to verify signature, please contact Support for assistance.";
        public static string LaunchButtonText => IsChinese ? "启动" : "Launch";
        public static string RetryButtonText => IsChinese ? "重试" : "Retry";
        public static string PackLogsButtonText => IsChinese ? "打包日志" : "Pack Logs";
        public static string PackLogsDialogTitle => IsChinese ? "打包坚果云日志" : "Package Renlenia Log";
        /// <summary>
        /// The {0} slot is filled by the caller; the result stays a usable file name only if that
        /// text has no characters forbidden in file names.
        /// </summary>
        public static string PackLogsFileName => IsChinese ? "坚果云安装日志_{0}.zip" : "Renlenia_Install_Logs_{0}.zip";
    }
}
