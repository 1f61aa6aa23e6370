namespace SyvoNor.NamedPipe
{
    /// <summary>
    /// Named pipe operating modes
    /// </summary>
    public enum PipeMode : uint
    {
        // Options for creating a Named pipe instance
        PIPE_TYPE_BYTE = 0x00000000,
        /// <summary>
        /// Byte type, byte read mode and wait are all 0 and act as the defaults. Pick one value
        /// from each group and OR them together.
        /// </summary>
        PIPE_TYPE_MESSAGE = 0x00000004,

        PIPE_READMODE_BYTE = 0x00000000,
        PIPE_READMODE_MESSAGE = 0x00000002,

        PIPE_WAIT = 0x00000000,
        PIPE_NOWAIT = 0x00000001,
    }
}
