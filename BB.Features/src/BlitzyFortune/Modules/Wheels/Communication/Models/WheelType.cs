/*
 * Explicit values 0 to 4; Inner is also the default value of the type.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
    internal enum WheelType
    {
        Inner = 0,
        Outer = 1,
        BonusInner = 2,
        BonusOuter = 3,
        Paid = 4
    }
}
