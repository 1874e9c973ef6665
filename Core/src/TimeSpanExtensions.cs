using System;

namespace Core
{
  public static class TimeSpanExtensions
  {
    /// <summary>
    /// The number as a span of seconds (60.Seconds() is one minute).
    /// </summary>
    public static TimeSpan Seconds(this int seconds)
    {
      return TimeSpan.FromSeconds(seconds);
    }
  }
}
