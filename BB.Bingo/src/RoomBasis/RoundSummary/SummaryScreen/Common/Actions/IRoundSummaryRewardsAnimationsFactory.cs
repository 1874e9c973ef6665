/*
 * Factory contract that turns reward models into animation actions for the round summary screen.
 * Every method takes the summary view and a round summary context. Separate variants cover
 * currency, collection items, double, rank and VIP XP rewards, and the currency and VIP XP
 * variants take their start point as a Vector2D. The async batch method takes a read-only list and
 * a cancellation token and yields a list of actions. The single-reward methods return an action
 * directly, while TryCreateAccruedRewardAnimation reports through its bool whether it produced
 * one.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.VipXp.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions
{
    public interface IRoundSummaryRewardsAnimationsFactory
    {        
        /// <summary>
        /// When announce is omitted it defaults to true, and the same default applies in
        /// CreateAccuredFlyRewardAnimation.
        /// </summary>
        Task<IReadOnlyList<AbstractAction>> CreateAccuredFlyRewardsAnimationsAsync(
            IReadOnlyList<RewardModel> rewards,
            IRoundSummaryView view,
            RoundSummaryContext context,
            CancellationToken cancellationToken,
            bool announce = true);

        AbstractAction CreateAccuredFlyRewardAnimation(
            RewardModel reward,
            IRoundSummaryView view,
            RoundSummaryContext context,
            bool announce = true);

        AbstractAction CreateCurrencyAccuredFlyAnimation(
            RewardModel reward,
            IRoundSummaryView view,
            RoundSummaryContext context,
            bool announce,
            Vector2D fromPoint);
        
        AbstractAction CreateAccruedCollectionFlyAnimation(
            RewardModel reward,
            [NotNull] ICollectionFlyRewardView collectionFlyRewardView,
            Size size,
            IRoundSummaryView view,
            RoundSummaryContext context,
            bool announce);
        
        AbstractAction CreateDoubleAccuredFlyAnimation(
            RewardModel reward,
            IRoundSummaryView view,
            RoundSummaryContext context,
            bool isSmall);

        AbstractAction CreateRankFlyRewardAnimation(
            RewardModel reward,
            int rank,
            IRoundSummaryView view,
            RoundSummaryContext context);

        /// <summary>
        /// The bool result tells the caller whether the out action was produced; view is annotated
        /// not null.
        /// </summary>
        bool TryCreateAccruedRewardAnimation(
            RewardModel reward,
            [NotNull] IRoundSummaryView view,
            RoundSummaryContext context,
            out AbstractAction action);

        AbstractAction CreateAccuredRewardAnimation(
            RewardModel reward,
            [NotNull] IRoundSummaryView view,
            RoundSummaryContext context);

        AbstractAction CreateVipXpAccruedFlyAnimation(
            RewardModel reward,
            IVipXpFlyRewardView rewardView,
            [NotNull] IRoundSummaryView view,
            RoundSummaryContext context,
            Vector2D fromPoint);
    }
}
