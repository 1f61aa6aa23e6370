/*
 * Formats a byte count with two decimals and a binary unit.
 */
namespace Renlenia.Online.Installer
{
    public static class Extensions
    {
        public static string ToShortFormatSize(this double size)
        {
            string[] units = {"B", "KB", "MB", "GB", "TB", "PB"};
            int unit = 0;
            // For example, 1536 is divided once to 1.5 and printed as "1.50 KB".
            while (unit < units.Length && size >= 1024)
            {
                size /= 1024;
                unit += 1;
            }

            return $"{size.ToString("N2")} {units[unit]}";
        }
    }
}
