/*
 * Scroll block for the bottom edge of the map. Its limit is the first index of the loading range,
 * and clouds are allowed only while the locked range starts below the loaded range.
 */
using BB.App.Map.Views;
using BB.App.Map.Assets;

namespace BB.App.Map.Sections
{
    public class BottomScrollBlock : ScrollBlock
    {
        public BottomScrollBlock(IMapView map, IMapContentFactory contentFactory) : base(map, contentFactory, ScrollBlockPosition.Bottom)
        {
        }

        public override int GetLimitIndex(IntRange loadingRange)
        {
            return loadingRange.From;
        }


        public override bool CanShowClouds(IntRange lockRange, IntRange loadedRange)
        {
            // For example, lock from 2 and loaded from 4 gives true, while lock from 4 and loaded
            // from 4 gives false.
            return lockRange.From < loadedRange.From;
        }
    }
}
