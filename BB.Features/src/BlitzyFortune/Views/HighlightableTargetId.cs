/*
 * Keys for registering nodes with IBlitzyFortuneSceneHighlighter. Implicit values run from 0
 * (BackgroundFireworks) to 9 (RetentionProgressBar).
 */
namespace BB.Features.BlitzyFortune.Views
{
    public enum HighlightableTargetId
    {
        BackgroundFireworks,
        BackgroundConfetti,
        Wheel,
        ConfettiOnWheel,
        Blitzy,
        DailyCreditsWidget,
        FishTank,
        FishTankStand,
        PrsIndicator,
        RetentionProgressBar
    }
}
