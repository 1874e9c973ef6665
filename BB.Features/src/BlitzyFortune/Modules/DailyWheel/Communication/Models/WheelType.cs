/*
 * Values are numbered implicitly from 0, so Inner is the default.
 */
namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Communication.Models {
    internal enum WheelType {
        Inner,
        Outer,
        Single
    } 
}
