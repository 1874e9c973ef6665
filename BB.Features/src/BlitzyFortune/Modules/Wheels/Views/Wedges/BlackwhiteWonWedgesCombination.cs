/*
 * Bit flags for which wheels won. For example, InnerWhenMainWheelLocked is 1|4 = 5 and
 * BothWhenMainWheelLocked is 1|2|4 = 7.
 */
using System;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges
{
    [Flags]
    public enum BlackwhiteWonWedgesCombination
    {
        None = 0,
        MainWheelLocked = 1 << 0,
        Main = 1 << 1,
        Inner = 1 << 2,
        InnerWhenMainWheelLocked = MainWheelLocked | Inner,
        MainLocked = Main | MainWheelLocked,
        Both = Main | Inner,
        BothWhenMainWheelLocked = MainLocked | Inner
    }
}
