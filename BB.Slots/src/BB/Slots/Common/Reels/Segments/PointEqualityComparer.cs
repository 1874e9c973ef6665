using System.Collections.Generic;
using Monosyne;

namespace BB.Slots.Common.Reels.Segments
{
    /// <summary>
    /// Compares reel cells (reel, row) by their coordinates.
    /// </summary>
    public class PointEqualityComparer : IEqualityComparer<Point>
    {
        public bool Equals(Point x, Point y)
        {
            return x.X == y.X && x.Y == y.Y;
        }

        public int GetHashCode(Point point)
        {
            return point.X * 397 ^ point.Y;
        }
    }
}
