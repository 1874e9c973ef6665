// Replaces the DynamicConfig library's segment checker (stand-in written from the game's callers).
namespace DynamicConfig
{
    /// <summary>
    /// Tells whether the user's seed (0 to 99) falls in a segment "from-to", both ends included.
    /// </summary>
    public class SegmentChecker
    {
        private readonly int _seed;

        public SegmentChecker(int seed)
        {
            _seed = seed;
        }

        public bool IsInSegment(int from, int to)
        {
            return _seed >= from && _seed <= to;
        }
    }
}
