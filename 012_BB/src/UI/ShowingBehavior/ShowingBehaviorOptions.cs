using System;

namespace BB.UI.ShowingBehavior
{
    /// <summary>
    /// Each option has its own bit so options combine with |. None also takes a bit, so zero
    /// matches no named option.
    /// </summary>
    [Flags]
    public enum ShowingBehaviorOptions
    {
        None = 0x0001,
        Snapshot = 0x0002,
        Fade = 0x0004,
        FadeIn = 0x0008,
        FadeOut = 0x0010,
        Scalable = 0x0020,
        ScaleIn = 0x0040,
        ScaleOut = 0x0080,
        MoveIn = 0x0100,
        MoveOut = 0x0200,
        CancelOnTapOutside = 0x0400,
        Fullscreen = 0x0800
    }
}
