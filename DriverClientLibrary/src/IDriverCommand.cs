namespace DriverClientLibrary
{
    /// <summary>
    /// A command user mode sends to the filter driver.
    /// </summary>
    public interface IDriverCommand
    {
        /// <summary>
        /// Gets the driver command type.
        /// </summary>
        int Type { get; }

        /// <summary>
        /// Gets the command data, or null.
        /// </summary>
        byte[] Data { get; }
    }
}
