// Replaces the DynamicConfig library's version comparer (stand-in written from the game's callers).
using System;
using System.Collections.Generic;

namespace DynamicConfig
{
    /// <summary>
    /// Weak compares major, minor and build only, a missing part counting as 0, so "1.2" equals
    /// "1.2.0" and "1.2.0.7".
    /// </summary>
    public sealed class VersionComparer : IComparer<Version>
    {
        public static readonly VersionComparer Weak = new VersionComparer();

        private VersionComparer()
        {
        }

        public int Compare(Version x, Version y)
        {
            var result = x.Major.CompareTo(y.Major);
            if (result == 0) {
                result = x.Minor.CompareTo(y.Minor);
            }

            if (result == 0) {
                result = Math.Max(x.Build, 0).CompareTo(Math.Max(y.Build, 0));
            }

            return result;
        }
    }
}
