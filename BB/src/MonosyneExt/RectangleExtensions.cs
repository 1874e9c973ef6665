/*
 * Decides whether one rectangle encloses another by taking the union of both.
 */
using System;
using Monosyne;

namespace BB.MonosyneExt
{
    public static class RectangleExtensions
    {
        public static Boolean Contain(this RectangleF sourceRect, RectangleF targetRect)
        {
            RectangleF.Union(ref targetRect, ref sourceRect, out var unitedRectangle);
            // A union equal to sourceRect means targetRect lies wholly inside it, so true means
            // sourceRect contains targetRect.
            var isSourceRectangleContainedInTarget = RectangleF.Equals(ref unitedRectangle, ref sourceRect);
            return isSourceRectangleContainedInTarget;
        }
    }
}
