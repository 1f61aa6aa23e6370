using System;

namespace SyvoNor.Utils
{
    public static class BasicUtils
    {
        /// <summary>
        /// The current time in 100-nanosecond ticks, the unit of TimeSpan.Ticks.
        /// </summary>
        public static long GetNowTicks()
        {
            return DateTime.UtcNow.Ticks;
        }
    }
}
