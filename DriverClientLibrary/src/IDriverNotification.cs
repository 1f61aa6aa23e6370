using System;

namespace DriverClientLibrary
{
    /// <summary>
    /// A notification the filter driver sends to user mode.
    /// </summary>
    public interface IDriverNotification
    {
        /// <summary>
        /// Gets the driver notification type.
        /// </summary>
        int Type { get; }

        /// <summary>
        /// Gets driver notification data length.
        /// </summary>
        int DataLength { get; }

        /// <summary>
        /// Gets pointer to driver notification data.
        /// </summary>
        IntPtr Data { get; }
    }
}
