/*
 * Makes a Process awaitable; the await completes with the exit code once the process exits.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace System.Diagnostics {
    // ReSharper disable once InconsistentNaming
    public static class ProcessAwaitExtensions {
        public static TaskAwaiter<int> GetAwaiter(this Process process) {
            var source = new TaskCompletionSource<int>();
            process.EnableRaisingEvents = true;
            process.Exited += (s, e) => { source.TrySetResult(process.ExitCode); };
            // Covers an exit that happened before the handler was attached; TrySetResult makes a
            // second completion harmless.
            if (process.HasExited)
                source.TrySetResult(process.ExitCode);
            return source.Task.GetAwaiter();
        }
    }
}
