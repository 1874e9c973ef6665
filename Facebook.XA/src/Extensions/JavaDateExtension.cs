/*
 * Converts a Java Date to a UTC DateTime by adding its milliseconds since the Unix epoch. When the
 * millisecond count is above the limit computed from DateTime.MaxValue and the epoch, the method
 * returns DateTime.MaxValue instead.
 */
using System;
using Java.Util;
using Convert = System.Convert;
using DateTime = System.DateTime;

namespace Facebook.XA.Extensions
{	
	internal static class JavaDateExtension
	{
		public static DateTime ToDateTime(this Date date)
		{
			var result = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			var ms = date.Time;
			var timestampTo = DateTime.MaxValue.Ticks / 10;
			var timestampFrom = result.Ticks / TimeSpan.TicksPerMillisecond;
			if (ms > timestampTo - timestampFrom)
			{
				return DateTime.MaxValue;
			}

			return result.AddMilliseconds(ms);
		}
	}
}
