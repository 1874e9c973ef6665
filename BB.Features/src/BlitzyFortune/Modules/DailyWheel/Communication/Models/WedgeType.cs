/*
 * Explicit values start at 1, so a zero default matches no member.
 */
namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models {
    internal enum WedgeType {
        Regular = 1,
        Black = 2,
        White = 3,
    }
}
