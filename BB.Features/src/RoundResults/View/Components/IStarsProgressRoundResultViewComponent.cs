/*
 * Declares star progress animations for round results. These are element animations and particles
 * by progress, and particles, fireworks and first, middle, last and unlock win animations by
 * milestone.
 */
namespace BB.Features.RoundResults.View.Components
{
    public interface IStarsProgressRoundResultViewComponent : IRoundResultViewComponent
    {
        void ShowProgressElementAnimation(int progress);
        void ShowProgressElementParticlesAnimation(int progress);
        void ShowMilestoneParticlesAnimation(int progress, int milestone);
        /// <summary>
        /// Each duration getter pairs with a Show method of the same kind and takes the same
        /// progress or milestone argument.
        /// </summary>
        float GetProgressElementAnimationDuration(int progress);

        /// <summary>
        /// Only the fireworks animation takes a flag for sound.
        /// </summary>
        void ShowMilestoneFireworksAnimation(int milestone, bool withSound);
        void ShowMilestoneFirstWinAnimation(int milestone);
        void ShowMilestoneLastWinAnimation(int milestone);
        void ShowMilestoneMiddleWinAnimation(int milestone);
        void ShowMilestoneUnlockWinAnimation(int milestone);

        float GetMilestoneFireworksDuration(int milestone);
        float GetMilestoneWinDuration(int milestone);
        float GetMilestoneLastWinDuration(int milestone);
    }
}
