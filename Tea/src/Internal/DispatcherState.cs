namespace Internal
{
    /// <summary>
    /// The run state of a BatchDispatcher.
    /// </summary>
    internal enum DispatcherState
    {
        Running = 0,
        Idle = 1,
        Stopping = 2,
    }
}
