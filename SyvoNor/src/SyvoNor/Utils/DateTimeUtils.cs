using System;

namespace SyvoNor.Utils {
	public static class DateTimeUtils {
		public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Convert millisecond UNIX epoch time (milliseconds since UTC 1970.1.1 00:00) to local date time.
		/// </summary>
		/// <param name="milliseconds">Milliseconds since UTC 1970.1.1 00:00</param>
		/// <returns>Local DataTime</returns>
		public static DateTime UnixEpochMillisToLocalTime(long milliseconds) {
			// Throws ArgumentOutOfRangeException when the result falls outside the DateTime range.
			var utcDateTime = UnixEpoch.AddMilliseconds(milliseconds);
			return TimeZone.CurrentTimeZone.ToLocalTime(utcDateTime);
		}

		/// <summary>
		/// Convert second UNIX epoch time (seconds since UTC 1970.1.1 00:00) to local date time.
		/// </summary>
		/// <param name="seconds">Seconds since UTC 1970.1.1 00:00</param>
		/// <returns>Local DateTime</returns>
		public static DateTime UnixEpochSecondsToLocalTime(long seconds) {
			var utcDateTime = UnixEpoch.AddSeconds(seconds);
			return TimeZone.CurrentTimeZone.ToLocalTime(utcDateTime);
		}

		/// <summary>
		/// Convert ticks of a UTC DateTime to UNIX epoch seconds (seconds since UTC 1970.1.1 00:00)
		/// </summary>
		/// <param name="ticks"><see cref="DateTime.Ticks"/></param>
		/// <returns>Seconds since 1970.1.1 00:00</returns>
		public static long UtcTicksToUnixEpochSeconds(long ticks) {
			// Ticks at or before the epoch clamp to 0, and the cast drops fractions:
			// UnixEpoch.Ticks + 15000000 (1.5 s) gives 1.
			var ticksSpan = TimeSpan.FromTicks(ticks > UnixEpoch.Ticks ? ticks - UnixEpoch.Ticks : 0);
			return (long)ticksSpan.TotalSeconds;
		}

		/// <summary>
		/// Convert a UTC DateTime to UNIX epoch milliseconds (milliseconds since UTC 1970.1.1 00:00)
		/// </summary>
		/// <param name="utcDateTime">UTC DateTime to convert</param>
		/// <returns>Milliseconds since UTC 1970.1.1 00:00</returns>
		public static long UtcTimeToUnixEpochMillis(DateTime utcDateTime) {
			// Subtraction ignores DateTime.Kind, so a local time is read as if it were UTC.
			// Pre-epoch times give negative values, truncated toward zero.
			return (long)(utcDateTime - UnixEpoch).TotalMilliseconds;
		}

		/// <summary>
		/// Convert a UTC DateTime to UNIX epoch seconds (seconds since UTC 1970.1.1 00:00)
		/// </summary>
		/// <param name="utcDateTime">UTC DateTime to convert</param>
		/// <returns>Seconds since UTC 1970.1.1 00:00</returns>
		public static long UtcTimeToUnixEpochSeconds(DateTime utcDateTime) {
			return (long)(utcDateTime - UnixEpoch).TotalSeconds;
		}

		/// <summary>
		/// Convert UNIX epoch seconds (seconds since UTC 1970.1.1 00:00) to UTC ticks of DateTime
		/// </summary>
		/// <param name="seconds">Seconds since 1970.1.1 00:00</param>
		/// <returns><see cref="DateTime.Ticks"/></returns>
		public static long UnixEpochSecondsToUtcTicks(long seconds) {
			// Throws ArgumentOutOfRangeException for seconds beyond the DateTime range.
			return UnixEpoch.AddSeconds(seconds).Ticks;
		}

		/// <summary>
		/// Get the UNIX timestamp (milliseconds since UTC 1970.1.1 00:00) of current time.
		/// </summary>
		/// <returns>Current time's UNIX timestamp</returns>
		public static long GetCurrentUnixTimeStamp() {
			// Milliseconds, not seconds.
			return UtcTimeToUnixEpochMillis(DateTime.UtcNow);
		}
	}
}
