/*
 * Step keys for RegisterGoldenWheelTransformationAction, valued 0 and 1 in declaration order.
 */
namespace BB.Features.BlitzyFortune.Views.Animations
{
    public enum BlitzyFortuneGoldenWheelTransformationStep
    {
        HideRegularWheel,
        ShowGoldenWheel
    }
}
