/*
 * Lets a TimeSpan be awaited directly; the await completes after a Task.Delay of that length.
 */
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

// ReSharper disable once CheckNamespace
namespace System {
    public static class TimeSpanExtensions {
        public static TaskAwaiter GetAwaiter(this TimeSpan @this) {
            return Task.Delay(@this).GetAwaiter();
        }
    }
}
