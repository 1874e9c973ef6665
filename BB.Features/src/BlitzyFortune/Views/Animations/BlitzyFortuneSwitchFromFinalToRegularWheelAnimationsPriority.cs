/*
 * Priority keys for RegisterSwitchFromFinalToRegularWheelAnimation, valued 0 and 1.
 */
namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal enum BlitzyFortuneSwitchFromFinalToRegularWheelAnimationsPriority
    {
        HideFinalMilestoneWheelAnimation,
        ShowRegularWheelAnimation
    }
}
