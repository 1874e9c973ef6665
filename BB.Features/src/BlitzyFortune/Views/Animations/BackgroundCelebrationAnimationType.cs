/*
 * Selects the background animation passed to GetBackgroundCelebrationAnimation.
 */
namespace BB.Features.BlitzyFortune.Views.Animations
{
    internal enum BackgroundCelebrationAnimationType
    {
        Confetti,
        Fireworks
    }
}
