using System;

namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Constants for named pipes
    /// </summary>
    [Flags]
    public enum PipeOpenMode : uint
    {
        PIPE_ACCESS_INBOUND = (0x00000001),
        PIPE_ACCESS_OUTBOUND = (0x00000002),
        /// <summary>
        /// Duplex is inbound | outbound, that is 1 | 2 = 3.
        /// </summary>
        PIPE_ACCESS_DUPLEX = (0x00000003),
    }
}
