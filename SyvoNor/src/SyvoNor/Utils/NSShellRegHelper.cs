namespace SyvoNor.Utils
{
    /// <summary>
    /// Registration names of the Explorer extension.
    /// </summary>
    public static class NSShellRegHelper
    {
        /// <summary>
        /// Class id of the namespace extension (RenleniaShell's NsRoot).
        /// </summary>
        public const string SHELL_EXT = "{C18463BF-812E-4BA5-ABD3-C5EA6C473AE2}";
    }
}
