/*
 * Runs an action on a dispatcher's thread: inline when already on it or when the dispatcher is
 * null, otherwise through a blocking Invoke.
 */
namespace System.Windows.Threading {
    public static class DispatcherExtensions
    {
        public static void Run(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher?.CheckAccess() ?? true)
                action();
            else
                dispatcher.Invoke(action);
        }
    }
}
