using System;
using System.Collections.Generic;
using System.Threading;

namespace Internal
{
    /// <summary>
    /// 消息发送主泛型基类
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    internal abstract class BatchDispatcher<TItem>
    {
        /// <summary>
        /// 缓冲区
        /// </summary>
        private readonly Queue<TItem> _queue;

        /// <summary>
        /// 一次性小最大消息数
        /// </summary>
        private readonly int _maxItemOnce;

        /// <summary>
        /// 队列为空时，超时等待时间，单位秒
        /// </summary>
        private readonly int _sendInterval;

        /// <summary>
        /// 消息处理函数
        /// </summary>
        /// <param name="events"></param>
        protected abstract void SendBatch(ICollection<TItem> events);

        #region 两个线程安全操作的相关类

        /// <summary>
        /// 多线程锁
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// 多线程标志
        /// </summary>
        private volatile DispatcherState _state = DispatcherState.Idle;

        #endregion

        /// <summary>
        /// 消息发送主泛型基类构造函数
        /// </summary>
        /// <param name="maxItemOnce">一次性发送消息数量</param>
        /// <param name="sendInterval">发送间隔</param>
        protected BatchDispatcher(int maxItemOnce, int sendInterval)
        {
            // Not validated: a zero or negative batch size makes every taken batch empty, so
            // queued items are never sent.
            _maxItemOnce = maxItemOnce;
            _sendInterval = sendInterval;
            _queue = new Queue<TItem>();
        }

        /// <summary>
        /// 消息发送状态，线程安全
        /// </summary>
        public DispatcherState State
        {
            get => _state;
            private set => _state = value;
        }

        /// <summary>
        /// 运行消息发送线程
        /// </summary>
        public void Start()
        {
            if (State != DispatcherState.Idle)
            {
                throw new InvalidOperationException("The thread is already running! You must call Dispose() to stop it.");
            }

            // Only an idle dispatcher can be started.
            State = DispatcherState.Running;

            // 基础监控数据统计消息发送线程
            new Thread(SendLoop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 停止消息发送线程
        /// </summary>
        public void Stop()
        {
            if (State != DispatcherState.Running)
            {
                return;
            }

            // The state flips before the pulse so the waiting sender sees Stopping as soon as it
            // wakes and leaves its wait loop.
            State = DispatcherState.Stopping;
            lock (_lock)
            {
                // Wakes the sender thread if it is blocked in TakeBatch so shutdown does not wait
                // out the full send interval.
                Monitor.Pulse(_lock);
            }
        }

        /// <summary>
        /// 从队列中一次性取出需要消息数
        /// </summary>
        /// <returns></returns>
        private ICollection<TItem> TakeBatch()
        {
            lock (_lock)
            {
                var batch = new List<TItem>();

                // Once stopping has begun, return an empty batch at once rather than draining more
                // items.
                if (State != DispatcherState.Running)
                {
                    return batch;
                }

                // With a full batch already queued there is no wait; otherwise wait only while the
                // queue is empty.
                if (_queue.Count < _maxItemOnce)
                {
                    while (_queue.Count == 0 && State == DispatcherState.Running)
                    {
                        // Times out every send interval to recheck the state, so a partial batch
                        // is sent once at least one item arrives.
                        Monitor.Wait(_lock, TimeSpan.FromSeconds(_sendInterval));
                    }
                }

                // With a batch size of 20 and 45 items queued, this takes 20 and leaves 25 for the
                // next pass.
                var count = Math.Min(_queue.Count, _maxItemOnce);
                while (count-- > 0)
                {
                    var item = _queue.Dequeue();
                    batch.Add(item);
                }

                return batch;
            }
        }

        /// <summary>
        /// 向队列中添加一个item
        /// 线程安全
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(TItem item)
        {
            // Items enqueued before Start or after Stop are dropped silently.
            if (State != DispatcherState.Running)
            {
                return;
            }

            lock (_lock)
            {
                _queue.Enqueue(item);
                // Only a full batch wakes the sender early; smaller queues wait for the send
                // interval to time out.
                if (_queue.Count >= _maxItemOnce)
                {
                    Monitor.Pulse(_lock);
                }
            }
        }

        /// <summary>
        /// 向队列中添加一个item数组，供子类使用
        /// </summary>
        /// <param name="items"></param>
        protected void EnqueueAll(ICollection<TItem> items)
        {
            foreach (var item in items)
            {
                // Each item goes through Enqueue, so a re-queue during shutdown drops the items
                // that arrive after the state changes.
                Enqueue(item);
            }
        }

        /// <summary>
        /// 清空缓冲队列
        /// </summary>
        private void ClearQueue()
        {
            // ClearQueue is meant for after the loop ends; calling it while running would discard
            // items the sender still expects.
            if (State == DispatcherState.Running)
            {
                throw new InvalidOperationException("The thread is running! You must call Dispose() to stop it.");
            }

            lock (_lock)
            {
                _queue.Clear();
                Monitor.Pulse(_lock);
            }
        }

        /// <summary>
        /// 真正的发送线程处理函数
        /// </summary>
        private void SendLoop()
        {
            while (State == DispatcherState.Running)
            {
                var batch = TakeBatch();
                if (batch.Count > 0)
                {
                    // Runs outside the lock, so producers can keep enqueuing while an upload is in
                    // progress.
                    SendBatch(batch);
                }
            }

            // Items still queued at shutdown are discarded, not sent.
            ClearQueue();

            // Returning to Idle is the last step, which lets Start be called again only after
            // the sender thread has fully exited.
            State = DispatcherState.Idle;
        }
    }
}
