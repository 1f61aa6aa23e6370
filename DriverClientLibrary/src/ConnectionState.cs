namespace DriverClientLibrary
{
    /// <summary>
    /// State of the connection to the filter's communication port.
    /// </summary>
    public enum ConnectionState
    {
        Disconnected,
        Connected
    }
}
