/*
 * Collects items added within a time window and delivers them to subscribers as one batch. The
 * first Add of a window starts a delay of dueTime, and every Add made during that delay joins the
 * same list. When the delay ends, the subscribers run under the lock on items, the list is cleared
 * and recording is reset, so the next Add opens a new window. Subscribers are combined into one
 * delegate, which the event accessors swap without a lock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renlenia.Common
{
    public class ObservableBuffer<T> {
        /// <summary>
        /// Holds the combined delegate of all subscribers. The accessor loops replace it as a whole
        /// and never change it in place, so the read at flush time sees one consistent invocation
        /// list.
        /// </summary>
        private Action<IList<T>> handler;
        private readonly TimeSpan dueTime;
        private volatile bool recording;
        /// <summary>
        /// This list is also the lock object that guards it and the recording flag.
        /// </summary>
        private readonly List<T> items = new List<T>();

        public ObservableBuffer(TimeSpan dueTime)
        {
            this.dueTime = dueTime;
        }

        private event Action<IList<T>> Handler
        {
            add
            {
                // Compare-and-swap loop: the new delegate is built from a snapshot and published
                // only if handler still equals that snapshot. Otherwise the loop retries with the
                // value that won, so two concurrent Subscribe calls both keep their handlers.
                Action<IList<T>> prev;
                Action<IList<T>> current = handler;
                do
                {
                    prev = current;
                    Action<IList<T>> updated = (Action<IList<T>>)Delegate.Combine(prev, value);
                    current = System.Threading.Interlocked.CompareExchange(ref handler, updated, prev);
                }
                while (current != prev);
            }

            remove
            {
                Action<IList<T>> prev;
                Action<IList<T>> current = handler;
                do
                {
                    prev = current;
                    Action<IList<T>> updated = (Action<IList<T>>)Delegate.Remove(prev, value);
                    current = System.Threading.Interlocked.CompareExchange(ref handler, updated, prev);
                }
                while (current != prev);
            }
        }

        public void Add(T item)
        {
            // The task is discarded, so Add returns at once and the flush runs later on its own.
            var _ = AddAndWait(item);
        }

        public IDisposable Subscribe(Action<IList<T>> handler)
        {
            Handler += handler;
            // Delegate.Remove takes out the last occurrence, so a handler subscribed twice needs
            // both disposables disposed.
            return new ActionDisposable(() => Handler -= handler);
        }

        private async Task AddAndWait(T item)
        {
            bool start;
            lock (items)
            {
                items.Add(item);
                // Only the Add that finds recording false owns the timer. For example, three Adds
                // within dueTime give start true, false, false, and all three items arrive in one
                // call.
                start = !recording;
                recording = true;
            }

            if (start)
            {
                await Task.Delay(dueTime);
                lock (items)
                {
                    // Handlers get the live list, which is cleared as soon as they return, so a
                    // handler must copy anything it needs to keep. They run while the lock is
                    // held, so concurrent Add and Contains calls wait for them.
                    handler?.Invoke(items);
                    items.Clear();
                    // The reset happens inside the same lock, so the next Add starts a fresh
                    // window instead of joining the cleared one.
                    recording = false;
                }
            }
        }

        /// <summary>
        /// Sees only the items of the current window that has not yet been flushed.
        /// </summary>
        public bool Contains(T item)
        {
            lock (items)
            {
                return items.Contains(item);
            }
        }

        /// <summary>
        /// Runs its action on every Dispose call. Disposing twice removes the handler twice, which
        /// is a no-op once it is gone.
        /// </summary>
        private class ActionDisposable : IDisposable {
            private readonly Action disposeAction;

            public ActionDisposable(Action disposeAction)
            {
                this.disposeAction = disposeAction;
            }

            public void Dispose()
            {
                disposeAction?.Invoke();
            }
        }
    }
}
