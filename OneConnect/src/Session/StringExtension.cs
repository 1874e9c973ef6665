/*
 * Converts a seconds-from-now string into an absolute local time, in a try form and a throwing
 * form.
 */
using System;

namespace OneConnect.Session
{
    internal static class StringExtension
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("StringExtension");

        public static bool TryExpirationTime(this string @this, ref DateTime time)
        {
            // Non-numeric, empty or null text fails parsing, is logged, and leaves time untouched.
            if (!long.TryParse(@this, out var expireInSeconds))
            {
                Log.Error("Could not parse expiration time from value=" + @this);
                return false;
            }

            time = DateTime.Now + TimeSpan.FromSeconds(expireInSeconds);
            return true;
        }
        
        public static DateTime ToExpirationTime(this string @this)
        {
            var time = DateTime.Now;
            if (@this.TryExpirationTime(ref time))
            {
                return time;
            }
            
            // Reached only when parsing failed; RefreshSession catches and logs it.
            throw new InvalidCastException("Could not cast to Date time " + @this);
        }
    }
}
