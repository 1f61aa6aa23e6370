using System;

namespace DriverClientLibrary
{
    /// <summary>
    /// Driver notification.
    /// </summary>
    public class DriverNotification : IDriverNotification
    {
        /// <summary>
        /// Gets the driver notification type.
        /// </summary>
        public int Type { get; internal set; }

        /// <summary>
        /// Gets driver notification data length.
        /// </summary>
        public int DataLength { get; internal set; }

        /// <summary>
        /// Gets pointer to driver notification data.
        /// </summary>
        public IntPtr Data { get; internal set; }
    }
}
