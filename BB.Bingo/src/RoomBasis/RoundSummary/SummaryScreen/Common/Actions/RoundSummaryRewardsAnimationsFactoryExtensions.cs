using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    /// <summary>
    /// Call forms of IRoundSummaryRewardsAnimationsFactory that the room features' round summary states use.
    /// </summary>
    public static class RoundSummaryRewardsAnimationsFactoryExtensions
    {
        /// <summary>
        /// CreateAccruedCollectionFlyAnimation without the announce flag: announced, as the factory's
        /// other fly animations are by default.
        /// </summary>
        public static AbstractAction CreateAccruedCollectionFlyAnimation(this IRoundSummaryRewardsAnimationsFactory factory,
            RewardModel reward, ICollectionFlyRewardView collectionFlyRewardView, Size size, IRoundSummaryView view, RoundSummaryContext context)
        {
            return factory.CreateAccruedCollectionFlyAnimation(reward, collectionFlyRewardView, size, view, context, true);
        }

        /// <summary>
        /// CreateAccruedCollectionFlyAnimation under the flag name LightsOnState passes (playSound: the announce flag).
        /// </summary>
        public static AbstractAction CreateAccruedCollectionFlyAnimation(this IRoundSummaryRewardsAnimationsFactory factory,
            RewardModel reward, ICollectionFlyRewardView collectionFlyRewardView, Size size, IRoundSummaryView view, RoundSummaryContext context, bool playSound)
        {
            return factory.CreateAccruedCollectionFlyAnimation(reward, collectionFlyRewardView, size, view, context, playSound);
        }
    }
}
