using System;
using System.Threading;

namespace SyvoNor.Utils
{
    public static class RetryHelper
    {
        /// <summary>
        /// Calls action until it returns without throwing, at most retryTimes times, waiting delay
        /// between two calls. Its result is returned as it is; the last call's exception is thrown.
        /// </summary>
        public static T RetryWithDelay<T>(Func<T> action, int retryTimes, TimeSpan delay)
        {
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    return action();
                }
                catch (Exception) when (attempt < retryTimes)
                {
                    Thread.Sleep(delay);
                }
            }
        }
    }
}
