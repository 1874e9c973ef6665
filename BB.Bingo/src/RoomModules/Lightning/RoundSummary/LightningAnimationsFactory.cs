/*
 * Builds Monosyne action sequences for the Lightning round summary. A hide sequence waits a delay
 * and then plays the reward container's hide state. A fly sequence waits a delay, moves the reward
 * view to its destination over the given duration, and shows an explosion at that destination. It
 * then plays the shared accrued-reward animation from the round-summary rewards factory.
 * LightningWinState builds these for each reward and runs them together.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomModules.Lightning.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Lightning.RoundSummary
{
    internal class LightningAnimationsFactory : ILightningAnimationsFactory
    {
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;

        [UsedImplicitly]
        public LightningAnimationsFactory(IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory)
        {
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
        }

        public AbstractAction GetSummaryRewardHideAction(ILightningRewardContainerStateView containerStateView, int actionDelayMs)
        {
            // The empty interval is only a pause, so with actionDelayMs of 0 the hide starts at
            // once. Callers stagger rewards by raising this delay for each reward.
            var emptyIntervalAction = new EmptyIntervalAction(actionDelayMs);
            var hideAction = new IntervalAction(containerStateView.HideReward());

            return new Sequence(emptyIntervalAction, hideAction);
        }

        public AbstractAction GetSummaryRewardsFlyAction(
            ContainerNode rewardDestination,
            IContentView rewardView,
            ILightningRewardExplosionStateView explosionStateView,
            IRoundSummaryView summaryView,
            RoundSummaryContext roundSummaryContext,
            RewardModel rewardModel,
            int flyDurationMs,
            int actionDelayMs = 0)
        {
            var emptyIntervalAction = new EmptyIntervalAction(actionDelayMs);

            var moveAction = new IntervalAction(
                rewardView.Content.GetMoveAction(rewardDestination, flyDurationMs));

            // The explosion is started as a task passed through AvoidUnobserved rather than
            // awaited in this lambda, so a fault in it is not left unobserved.
            var explosionAction = new FuncAction(
                () => ShowExplosionAsync(explosionStateView, rewardDestination).AvoidUnobserved());


            // The accrued-reward animation is placed after the move and the explosion start, so
            // the reward's amount is credited only once the view has reached its destination.
            return new Sequence(
                emptyIntervalAction,
                moveAction,
                explosionAction,
                _summaryRewardsAnimationsFactory.CreateAccuredRewardAnimation(
                    rewardModel,
                    summaryView,
                    roundSummaryContext));
        }

        /// <summary>
        /// The explosion node sits under the destination placeholder only while its show animation
        /// plays, and it is removed when the animation finishes.
        /// </summary>
        private static async Task ShowExplosionAsync(ILightningRewardExplosionStateView explosion, ContainerNode placeholder)
        {
            placeholder.AddChild(explosion);
            await explosion.ShowAsync();
            placeholder.RemoveChild(explosion);
        }
    }
}
