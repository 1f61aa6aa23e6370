/*
 * Adds null-tolerant iteration helpers: ForEach runs a callback over a sequence at once, while Do
 * passes items through lazily and calls the callback on each.
 */
using System.Collections.Generic;

namespace System.Collections.Generic {
    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> @this, Action<T> callback)
        {
            if (@this == null) return;

            using (var enumerator = @this.GetEnumerator())
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    callback?.Invoke(item);
                }
        }

        public static IEnumerable<T> Do<T>(this IEnumerable<T> @this, Action<T> callback)
        {
            // This is an iterator, so the null check and each callback run only when the result is
            // enumerated, one item at a time.
            if (@this == null) yield break;

            foreach (var item in @this) {
                callback?.Invoke(item);
                yield return item;
            }
        }
    }
}
