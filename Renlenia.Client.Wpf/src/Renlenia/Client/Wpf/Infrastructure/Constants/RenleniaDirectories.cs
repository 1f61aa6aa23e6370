using System;
using System.IO;

namespace Renlenia.Client.Wpf.Infrastructure.Constants
{
    public static class RenleniaDirectories
    {
        public static readonly string AppData =
            Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Renlenia");

        public static readonly string Current = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string Notifications = Path.Combine(AppData, "Notifications");

        public static readonly string AppsRoot = Path.Combine(AppData, "apps");

        /// <summary>
        /// The suffix follows the OS bitness, not the process bitness. A 32-bit process on 64-bit
        /// Windows still gets the x64 name.
        /// </summary>
        public static readonly string LightAppDirectoryName =
            "LightAppHost" + (Environment.Is64BitOperatingSystem ? "x64" : "x86") + ".exe";

        public static readonly string ShellNew =
            Path.Combine(AppData, "ShellNew");

        // 在启动该 dll 时, 确保 Notifications 被创建.
        // 即使下面不使用, 它被创建了, 外面也有用
        static RenleniaDirectories()
        {
            // This also creates the missing Renlenia parent folder, and it does nothing if the
            // folder already exists. A failure here surfaces as a TypeInitializationException on
            // any member access.
            Directory.CreateDirectory(Notifications);
        }
    }
}
