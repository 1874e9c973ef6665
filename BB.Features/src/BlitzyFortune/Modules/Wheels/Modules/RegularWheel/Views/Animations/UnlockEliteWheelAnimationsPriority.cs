/*
 * Priority keys for RegisterEliteUnlockAnimation. Members take the implicit values 0, 1 and 2 in
 * declaration order.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Modules.RegularWheel.Views.Animations
{
    internal enum UnlockEliteWheelAnimationsPriority
    {
        OpenLockAnimation,
        UnlockEliteWheelAnimation,
        UnlockSummaryBannerAnimation
    }
}
