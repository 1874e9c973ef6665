/*
 * Tells whether a non-negative number of seconds is under a minute or an exact multiple of its
 * largest unit (day, hour or minute).
 */
namespace BB.Utils {
    public static class TimeUtils
    {
        public static bool IsSingleUnitTime(this int totalSeconds)
        {
            if(totalSeconds < 0)
            {
                return false;
            }

            if(totalSeconds >= 86400)
            {
                return totalSeconds % 86400 == 0; //in days
            }

            if (totalSeconds >= 3600)
            {
                return totalSeconds % 3600 == 0; //in hours
            }

            // For example, 45 and 120 give true, while 90 and 5400 give false.
            return totalSeconds < 60 || totalSeconds % 60 == 0;
        }
    }
}
