namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Pipes that the agent service serves.
    /// </summary>
    public static class NSPostPipes
    {
        public const string EXTERNAL_INTERFACE_UPDATER_PIPE = @"\\.\pipe\NSExternalInterfaceUpdaterPipe";
    }
}
