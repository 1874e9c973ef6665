/*
 * Linear tweens computing x0 + dx·r, with casts that truncate except in LinearWithRounding.
 */
using System;

namespace BB.MonosyneExt.Utils
{
    public static class Tweens
    {
        public static long Linear(long x0, long dx, float r)
        {
            return (long) (x0 + (double) dx*r);
        }

        public static int Linear(int x0, int dx, float r)
        {
            return (int) (x0 + dx*r);
        }

        public static float Linear(float x0, float dx, float r)
        {
            return x0 + dx*r;
        }

        public static long LinearWithRounding(long x0, long dx, float r)
        {
            // Rounds half to even: 2.5 gives 2, and 2.7 gives 3 where Linear gives 2.
            return (long)Math.Round(x0 + (double) dx*r);
        }
    }
}
