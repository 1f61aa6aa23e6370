using System.Collections.Generic;
using System.Threading;

namespace SyvoNor.DataStructure
{
    /// <summary>
    /// A bounded first-in first-out queue: Enqueue waits while it is full, Dequeue waits while it
    /// is empty.
    /// </summary>
    public class BlockingQueue
    {
        private readonly Queue<object> _queue = new Queue<object>();
        private readonly int _capacity;

        public BlockingQueue(int capacity)
        {
            _capacity = capacity;
        }

        public void Enqueue(object item)
        {
            lock (_queue)
            {
                // A woken thread checks the count again, because another thread may have refilled
                // the queue first. A capacity of zero or less makes every Enqueue wait forever.
                while (_queue.Count >= _capacity)
                {
                    Monitor.Wait(_queue);
                }
                _queue.Enqueue(item);
                // Producers and consumers wait on the same object, so a single Pulse could wake
                // the wrong kind of waiter.
                Monitor.PulseAll(_queue);
            }
        }

        public object Dequeue()
        {
            lock (_queue)
            {
                while (_queue.Count == 0)
                {
                    Monitor.Wait(_queue);
                }
                var item = _queue.Dequeue();
                Monitor.PulseAll(_queue);
                return item;
            }
        }
    }
}
