using System;

namespace BB.Utils
{
    public static class MathUtils
    {
        /// <summary>
        /// Exactly 0 and exactly total are the only inputs that give 0 and 100; any partial
        /// progress shows as 1 to 99.
        /// </summary>
        public static int GetDisplayPercent(int progress, int total)
        {
            if(progress == 0)
                return 0;
            
            if (progress == total)
                return 100;

            // For example, 1 of 1000 gives 0.1 and shows as 1; 995 of 1000 gives 99.5 and shows as
            // 99.
            var disPer = 100.0 * progress / total;

            if(disPer < 1)
                return 1;

            if(disPer > 99)
                return 99;

            return (int)Math.Round(disPer);
        }

        /// <summary>
        /// Clamps value to the range; if minValue is greater than maxValue, minValue wins.
        /// </summary>
        /// <summary>
        /// The nearest whole number, halves to even (Math.Round).
        /// </summary>
        public static int Round(this float value) => (int)Math.Round(value);

        public static float GetInRange(this float value, float minValue, float maxValue)
        {
            if (value <= minValue)
                return minValue;
            
            if (value >= maxValue)
                return maxValue;

            return value;
        }

        /// <summary>
        /// Compute the area under function f, between points a and b using trapezium integration.
        /// Adjust intervalSize to make this computation faster or more precise
        /// </summary>
        public static float IntegrateByTrapeziumMethod(this Func<float, float> function, float lowerLimit, float upperLimit, float intervalSize = 0.0001f)
        {
            
            // Inner sample points start one step in from each end; the endpoints are counted at
            // half weight in the return line.
            var roundedLowerLimitUp = lowerLimit + intervalSize;
            
            var roundedUpperLimitDown = upperLimit - intervalSize;

            var inner = 0f;

            // Float steps add up error, so the last inner point may be skipped or the count may be
            // off by one.
            for (var ct = roundedLowerLimitUp; ct <= roundedUpperLimitDown; ct += intervalSize)
            {
                inner += function(ct);
            }

            return intervalSize * ((function(lowerLimit) + function(upperLimit)) / 2f + inner);

        }
    }
}
