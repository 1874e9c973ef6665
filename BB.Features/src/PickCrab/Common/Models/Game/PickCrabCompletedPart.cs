/*
 * Bit flags, so Round | Level, value 3, marks both completed together.
 */
using System;

namespace BB.Features.PickCrab.Common.Models.Game
{
    [Flags]
    internal enum PickCrabCompletedPart
    {
        None = 0,
        Round = 1 << 0,
        Level = 1 << 1
    }
}
