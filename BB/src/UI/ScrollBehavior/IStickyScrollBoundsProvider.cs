/*
 * Yields the rectangles that sticky scrolling uses as its bounds.
 */
using System.Collections.Generic;
using Monosyne;

namespace BB.UI.ScrollBehavior
{
    public interface IStickyScrollBoundsProvider
    {
        IEnumerable<Rectangle> GetBounds();
    }
}
