/*
 * Enforces a single running instance by creating a named manual-reset event and treating an
 * existing name as a second launch, in which case the caller shuts the application down. The
 * handle is kept open in a static field for the rest of the process so the name stays registered,
 * and Clear signals and releases it. The shutdown methods post WPF shutdown to the captured
 * context, then force the process to exit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using log4net;

namespace Renlenia.Client.Wpf.Infrastructure
{
    public static class ProcessController
    {
        /// <summary>
        /// Returns false for a duplicate launch after bringing the other instance's window forward
        /// and shutting this application down. The Lazy means the window handle is only looked up
        /// in that case.
        /// </summary>
        public static bool CheckSingleton(string processName, Lazy<IntPtr> lazyWindowHandle)
        {
            if (IsDuplicateInstance(processName))
            {
                lazyWindowHandle.Value.ActivateWindow();
                Application.Current.Shutdown();
                return false;
            }
            return true;
        }
        public static void CheckSingleton(string processName)
        {
            if (IsDuplicateInstance(processName))
            {
                Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// Returns true only when the name is already held. On first creation the handle stays open
        /// in _semaphore. Any other failure is logged and reported as not a duplicate, so startup
        /// continues.
        /// </summary>
        public static bool IsDuplicateInstance(string processName)
        {
            // A more secured way to create a event instance would be to pass ManualResetEvent an
            // instance of EventWaitHandleSecurity.
            bool createdNew;
            try
            {
                _semaphore = new EventWaitHandle(false, EventResetMode.ManualReset, processName,
                                                 out createdNew);
            }
            catch (UnauthorizedAccessException)
            {
                // unauthorized access exception will be thrown if another process is holding
                // onto this same semaphore, make sure to catch on multiple instances:
                return true;
            }
            catch (Exception ex)
            {
                Log.Fatal("事件初始化失败", ex);
                return false;
            }

            // Another process created the event first, so this handle is closed rather than kept.
            if (!createdNew)
            {
                Log.Warn("拒绝第二次启动坚果云");

                _semaphore.Close();
                return true;
            }
            return false;
        }
        /// <summary>
        /// The IsClosed check skips a handle that IsDuplicateInstance already closed on a duplicate
        /// launch.
        /// </summary>
        public static void Clear()
        {
            if (_semaphore != null && !_semaphore.SafeWaitHandle.IsClosed)
            {
                _semaphore?.Set();
                _semaphore?.Close();
            }
        }
        public static async Task ShutdownAsync()
        {
            try
            {
                await CriticalShutdownAsync();
            }
            catch (Exception ex)
            {
                Log.Error("关闭过程出现异常 但这不影响其他功能使用", ex);
            }
        }
        /// <summary>
        /// Posting lets this run from any thread. After three seconds Environment.Exit ends the
        /// process even if the normal shutdown has not finished.
        /// </summary>
        public static async Task CriticalShutdownAsync()
        {
            _synchronizationContext.Post(_ => Application.Current.Shutdown(), null);
            await Task.Delay(TimeSpan.FromSeconds(3)).ConfigureAwait(false);

            Environment.Exit(0);
        }

        private static volatile EventWaitHandle _semaphore;
        private static readonly ILog Log = LogManager.GetLogger(typeof(ProcessController));
        /// <summary>
        /// Captured when the class is first initialized, from the thread that touches it first.
        /// </summary>
        private static readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;
    }
}
