/*
 * Uploads TEA events in batches from one shared singleton built on BatchDispatcher, with at most
 * 20 events per batch and up to 3 seconds of waiting between checks of an empty queue. Initialize
 * stores the user ID and header in static fields, and SendBatch reads them each time it builds a
 * message. Events queued before Initialize therefore go out with a null user ID and header. After
 * each upload, failed batches that ask for a retry go back into the queue. Successful batches fire
 * their events' callbacks on the thread pool.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using log4net;
using Tea.Net;

namespace Internal
{
    /// <summary>
    /// TEA事件上报管理类
    /// </summary>
    internal sealed class EventDispatcher : BatchDispatcher<ITeaEvent>
    {
        /// <summary>
        /// 一次性上传消息的最大数目，固定值20
        /// </summary>
        private const int MaxItemOnce = 20;

        /// <summary>
        /// 数据上报间隙时间间隔，单位秒，固定值3
        /// </summary>
        private const int SendInterval = 3;

        /// <summary>
        /// 用户ID
        /// </summary>
        private static string _userId;

        /// <summary>
        /// 基类属性
        /// </summary>
        private static ITeaHeader _teaHeader;

        /// <summary>
        /// The constructor is private, so the only instance is the one created lazily below.
        /// </summary>
        private EventDispatcher() : base(MaxItemOnce, SendInterval)
        {
        }

        /// <summary>
        /// 日志接口类
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(EventDispatcher));

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs the factory at most once, even when several
        /// threads read Instance at the same time.
        /// </summary>
        private static readonly Lazy<EventDispatcher> LazyIns = new Lazy<EventDispatcher>(() => new EventDispatcher());

        public static EventDispatcher Instance => LazyIns.Value;

        /// <summary>
        /// 初始化TEA服务
        /// </summary>
        /// <param name="userId">用户ID</param>
        /// <param name="teaHeader">基类属性</param>
        public static void Initialize(string userId, ITeaHeader teaHeader)
        {
            // A null or empty ID is ignored, so the previous ID stays in place; if no valid ID was
            // ever given, _userId stays null.
            if (!string.IsNullOrEmpty(userId))
            {
                _userId = userId;
            }

            // The header is replaced every time, even by null, and batches built afterwards use
            // the new value.
            _teaHeader = teaHeader;
        }

        /// <summary>
        /// 修改用户ID
        /// </summary>
        /// <param name="userId">用户ID</param>
        public static void SetUserId(string userId)
        {
            if (!string.IsNullOrEmpty(userId))
            {
                _userId = userId;
            }
        }

        /// <summary>
        /// 真正的数据内容处理过程
        /// </summary>
        /// <param name="events"></param>
        protected override void SendBatch(ICollection<ITeaEvent> events)
        {
            if (events.Count <= 0)
            {
                return;
            }

            var message = TeaMessageBuilder.Build(_userId, _teaHeader, events);

            try
            {
                // TryUpload returning false with needRetry true puts the events back at the tail
                // of the queue, behind newer items; if needRetry is false, the batch is dropped.
                // EnqueueAll also drops them when the dispatcher is no longer Running.
                if (!EventUploader.TryUpload(message, out var needRetry))
                {
                    if (needRetry)
                    {
                        // 发送失败，需要重试时重新入队
                        EnqueueAll(message.Events);
                    }
                }
                else
                {
                    // Callbacks run only after a successful upload, and each event with a non-null
                    // Callback gets its own task.
                    foreach (var eventItem in events)
                    {
                        // 需要回调的放在线程池中
                        // 带消息回执的功能，消息发送出去客户端就有回调。两次发送之间在队列里不阻塞。
                        var item = eventItem;
                        if (item.Callback != null)
                        {
                            // Running on the thread pool keeps a slow callback from holding up the
                            // sender thread, and each callback's exception is logged separately.
                            Task.Run(() =>
                            {
                                try
                                {
                                    item.Callback();
                                }
                                catch (Exception e)
                                {
                                    Logger.Error("执行消息回调时破获异常！事件名 = " + item.EventName +
                                                 "。火山引擎并没有实现统计数据回调功能", e);
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // An exception thrown during upload or requeue is logged here, and that batch is
                // not retried.
                Logger.Warn("发送数据错误", e);
            }
        }
    }
}
