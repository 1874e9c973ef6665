/*
 * Priority keys for RegisterStartSpinWheelAnimation, valued 0 and 1.
 */
namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal enum BlitzyFortuneStartSpinWheelAnimationsPriority
    {
        CatPullsLeverAnimation,
        StartWaterFlowsAnimation
    }
}
