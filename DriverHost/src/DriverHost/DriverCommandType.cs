namespace DriverHost
{
    /// <summary>
    /// Commands the service sends to the filter driver.
    /// </summary>
    internal enum DriverCommandType
    {
        DesktopClientStarted,
        DesktopClientTerminated,
        PathCapsUpdated
    }
}
