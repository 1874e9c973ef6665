/*
 * Scales a child to fill one dimension of a container while keeping its aspect ratio, truncating
 * the other dimension to an int.
 */
using Monosyne;

namespace BB.MonosyneExt.Utils
{
    public static class SizeUtils
    {
        public static Size CalculateHorizontalExpandedContainerSize(Size containerSize, Size childSize)
        {
            var height = containerSize.Height;
            // E.g. container height 100 and child 200×50: the scale is 2, giving 400×100.
            var scale = (double) height/childSize.Height;
            return new Size((int) (childSize.Width*scale), height);
        }

        public static Size CalculateVerticalExpandedContainerSize(Size containerSize, Size childSize)
        {
            var width = containerSize.Width;
            var scale = (double)width / childSize.Width;
            var height = (int)(childSize.Height * scale);
            return new Size(width, height);
        }
    }
}
