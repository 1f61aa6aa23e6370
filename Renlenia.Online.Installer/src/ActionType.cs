namespace Renlenia.Online.Installer
{
    /// <summary>
    /// What the action button does when clicked; kept in its Tag.
    /// </summary>
    public enum ActionType
    {
        Launch,
        RetryDownload,
        PackLogs
    }
}
