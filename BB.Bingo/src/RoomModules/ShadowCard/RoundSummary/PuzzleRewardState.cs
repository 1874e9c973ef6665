/*
 * Shows each puzzle collection reward of the round one at a time, and leaves the round summary
 * once it finishes or is cancelled. Entering the state runs the base entry first, then works
 * through a queue of the rewards. For each reward it builds a fly view and runs a flow: show the
 * card in the view, detach it, hide the card, then play the accrued-collection fly animation. The
 * cancellation token is checked between rewards, and the state exits through DoExit on every path.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.ShadowCard.RoundSummary
{
    internal class PuzzleRewardState : RoundSummaryState<ICollectionPuzzleRewardStateView>
    {
        private readonly RoundSummaryStateParameters _parameters;
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationFactory;

        public PuzzleRewardState(RoundSummaryStateParameters parameters, 
                                 IUiFactory uiFactory,
                                 IRoundSummaryRewardItemsFactory rewardItemsFactory,
                                 IRoundSummaryRewardsAnimationsFactory animationFactory,
                                 IRoundSummaryCollectItemsHandler[] itemsHandlers) : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _rewardItemsFactory = rewardItemsFactory;
            _animationFactory = animationFactory;
        }

        /// <summary>
        /// Position of this state within the round-summary sequence relative to the other states.
        /// </summary>
        public override int Order => 70;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // If cancellation is already requested after the base entry, the state exits at once
            // without showing any reward.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            await ShowCollectionsAsync();

            DoExit();
        }

        private async Task ShowCollectionsAsync()
        {
            // Works on a queue made from the rewards. The loop stops when the queue is empty or
            // cancellation is requested; cancellation is checked only between rewards, so a reward
            // already in progress is left to its flow.
            var collections = _parameters.Rewards.ToQueue();
            while (collections.Count > 0 && !CancellationToken.IsCancellationRequested)
            {
                var reward = collections.Dequeue();
                await ShowCollectionRewardAsync(reward);
            }
        }

        private async Task ShowCollectionRewardAsync(RewardModel reward)
        {
            // The validation parameters pass the current city id and this state's name; the
            // collection type comes from the same city info.
            var parameters = new CollectionFlyRewardParameters(reward.ItemId,
                                                               StateView.CollectionRectSize,
                                                               new CollectionItemValidationParameters(RoundSummaryContext.CityInfo.Id, nameof(PuzzleRewardState)),
                                                               RoundSummaryContext.CityInfo.CollectionType);
            // A reward whose view cannot be created is skipped silently, and the loop continues
            // with the next one.
            if (!_rewardItemsFactory.TryCreateCollectionRewardView(parameters, out var rewardView))
            {
                return;
            }

            // The steps run in order. The card is shown first, then the view is detached from the
            // card area before the hide and the fly, and the Flow receives the state's
            // cancellation token.
            await new Flow(CancellationToken, "ShowCollectionPuzzleFlow")
                        .WithTask(() => StateView.ShowCollectionCardAsync(rewardView.Content))
                        .WithVoid(() => rewardView.RemoveFromParent())
                        .WithVoid(() => StateView.HideCollectionCardAsync())
                        .WithTask(() => ShowCollectionRewardAsync(rewardView, reward))
                        .Run();
            // The reward view is disposed once the flow's Run completes, after its fly animation.
            rewardView.DisposeIfNotNull();
        }

        private Task ShowCollectionRewardAsync(ICollectionFlyRewardView viewItem, RewardModel reward)
        {
            // The animation starts from the card area's size and is driven by the state's frame
            // pulse until done or cancelled.
            var animation = _animationFactory.CreateAccruedCollectionFlyAnimation(reward, viewItem, StateView.CollectionRectSize, View, RoundSummaryContext, false);
            return animation.StartActionAsync(FramePulse, CancellationToken);
        }
    }
}
