/*
 * Scroll block for the top of the map. Its limit index is the upper end of the loading range. It
 * shows clouds when the lock range reaches past the loaded range's upper end.
 */
using BB.App.Map.Assets;
using BB.App.Map.Views;

namespace BB.App.Map.Sections
{
    public class TopScrollBlock : ScrollBlock
    {
        public TopScrollBlock(IMapView map, IMapContentFactory contentFactory)
            : base(map, contentFactory, ScrollBlockPosition.Top)
        {
        }

        public override int GetLimitIndex(IntRange loadingRange)
        {
            return loadingRange.To;
        }

        public override bool CanShowClouds(IntRange lockRange, IntRange loadedRange)
        {
            // Example: lock range ending at 12 with loaded range ending at 10 gives true; ending
            // at 10 or below gives false.
            return lockRange.To > loadedRange.To;
        }
    }
}
