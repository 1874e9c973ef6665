/*
 * Tutorial fade flags; each member is its own bit, so they combine.
 */
using System;

namespace BB.Features.Chef.Popup.GoldenPantry.Tutorial
{
    [Flags]
    internal enum FadeFlag
    {
        None = 1 << 0,
        FadeIn = 1 << 1,
        FadeOut = 1 << 2
    }
}
