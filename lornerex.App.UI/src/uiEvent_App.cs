/*
 * Plain value structs that each carry one touch-driven event: a touch or a click at a SkiaSharp
 * point, a move from a start point to an end point, and a move release that also holds a long
 * millisecond count. Each one records which uiTouchSource produced it, and each constructor only
 * copies its arguments into public, mutable fields.
 */
using SkiaSharp;

namespace lornerex.App.UI
{
    public struct uiEvent_Touch
    {
        public SKPoint Point;
        public uiTouchSource Source;
        public uiEvent_Touch(SKPoint point, uiTouchSource source)
        {
            Point = point;
            Source = source;
        }
    }
    public struct uiEvent_Click
    {
        public SKPoint Point;
        public uiTouchSource Source;
        public uiEvent_Click(SKPoint point, uiTouchSource source)
        {
            Point = point;
            Source = source;
        }
    }
    public struct uiEvent_Move
    {
        public SKPoint StartPosition;
        public SKPoint EndPosition;
        public uiTouchSource Source;
        public uiEvent_Move(SKPoint startPosition, SKPoint endPosition, uiTouchSource source)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
            Source = source;
        }

    }
    /// <summary>
    /// Differs from uiEvent_Move only by MsDelta, a long that the constructor stores unchanged.
    /// </summary>
    public struct uiEvent_MoveRelease
    {
        public SKPoint StartPosition;
        public SKPoint EndPosition;
        public uiTouchSource Source;
        public long MsDelta;
        public uiEvent_MoveRelease(SKPoint startPosition, SKPoint endPosition, uiTouchSource source, long msDelta)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
            Source = source;
            MsDelta = msDelta;
        }
    }
}
