/*
 * Holds the seven-day expiration period for cached Blast images.
 */
using System;

namespace BB.Features.Blast.Common.Utils
{
    internal static class BlastConstants
    {
        public static readonly TimeSpan ImagesCacheExpiration = TimeSpan.FromDays(7);
    }
}
