namespace Renlenia.Online.Installer
{
    /// <summary>
    /// The progress bar states that PBM_SETSTATE takes: PBST_NORMAL (green) and PBST_ERROR (red).
    /// </summary>
    public enum ProgressBarColor
    {
        Green = 1,
        Red = 2
    }
}
