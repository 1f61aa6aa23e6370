using System;

namespace DriverClientLibrary
{
    /// <summary>
    /// Filter information.
    /// </summary>
    public struct FilterInfo
    {
        /// <summary>
        /// Gets the filter name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Gets the instance altitude.
        /// </summary>
        public Int32 Altitude { get; internal set; }

        /// <summary>
        /// Gets the number of instances.
        /// </summary>
        public Int32? Instances { get; internal set; }

        /// <summary>
        /// Gets the filter driver frame id.
        /// </summary>
        public Int32? FrameId { get; internal set; }
    }
}
