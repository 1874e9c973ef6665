/*
 * Bit flags for postcard rotate and bezier motion; values combine with OR, for example RotateIn |
 * BezierOut = 2 | 16 = 18.
 */
using System;

namespace BB.Features.Postcard
{
    [Flags]
    internal enum PostcardBehaviorOptions
    {
        None = 1 << 0,
        RotateIn = 1 << 1,
        RotateOut = 1 << 2,
        BezierIn = 1 << 3,
        BezierOut = 1 << 4
    }
}
