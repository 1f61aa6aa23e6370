using System.Reflection;

namespace Renlenia.Client.Wpf.Infrastructure.Constants
{
    public static class ConstStrings
    {
        public const string CultureInfoNameChina = "zh-CN";
        public const string CultureInfoNameEnglish = "en-US";

        public static readonly string AppVersion =
            Assembly.GetEntryAssembly().GetName().Version.ToString(3);
    }
}
