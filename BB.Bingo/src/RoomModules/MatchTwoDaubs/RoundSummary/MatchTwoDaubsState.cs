/*
 * Round-summary state that presents the rewards claimed for the match-two-daubs event. On
 * entering, after the base setup, it plays one reward animation at a time. Collection-type rewards
 * fly a collection item view into the collections table, and every other reward uses the accrued
 * fly animation. Cancellation ends the state early; otherwise it exits after the last reward.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.SimplePlayable;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.CollectionItems;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.MatchTwoDaubs.RoundSummary
{
    internal class MatchTwoDaubsState : SimplePlayableStateBase
    {
        private readonly RoundSummaryStateParameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;

        public MatchTwoDaubsState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IRoundSummaryRewardItemsFactory rewardItemsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(
                parameters,
                uiFactory,
                modsSummaryViewFactory,
                modsSoundPlayerProvider,
                itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
            _rewardItemsFactory = rewardItemsFactory;
        }

        public override int Order => 4;

        /// <summary>
        /// Both modifier kinds share this one summary state, which reports the first kind as its
        /// mod.
        /// </summary>
        protected override BingoModifiers Mod => BingoModifiers.MatchTwoDaubsFirst;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Cancellation during base entry finishes the state rather than exiting it, and no
            // rewards are shown.
            if (CancellationToken.IsCancellationRequested)
            {
                DoFinish();
                return;
            }

            await ShowRewardsAsync(_parameters.Rewards);

            DoExit();
        }

        protected override async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
        {
            // Rewards are shown in sequence: each animation is awaited before the next one starts.
            foreach (var reward in rewards)
            {
                // Truffle and MultipleItems rewards take the collection path; all other types take
                // the accrued fly animation.
                if (reward.Type == RewardType.Truffle || reward.Type == RewardType.MultipleItems)
                {
                    await ShowCollectionRewardAsync(reward);
                }
                else
                {
                    var animation = _animationsFactory.CreateAccuredFlyRewardAnimation(
                        reward,
                        View,
                        RoundSummaryContext);

                    await animation.StartActionAsync(FramePulse, CancellationToken);
                }

                // Checked after each reward so that cancellation stops the remaining ones. The
                // loop returns normally, and OnEnteringAsync then still calls DoExit.
                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        private async Task ShowCollectionRewardAsync(RewardModel reward)
        {
            // The source size comes from the mod view's "collection_ph" node. Validation is tagged
            // with the current city's id and this class's name.
            var itemParameters = new CollectionFlyRewardParameters(
                    itemId: reward.ItemId,
                    collectionViewSize: ModView.Content["collection_ph"].BoundingRect.Size(),
                    collectionItemValidationParameters: new CollectionItemValidationParameters(
                        cityId: RoundSummaryContext.CityInfo.Id,
                        eventName: nameof(MatchTwoDaubsState)),
                    collectionType: RoundSummaryContext.CityInfo.CollectionType)
                .WithFrame();

            // If no collection view can be built, the reward is skipped without any animation.
            if (!_rewardItemsFactory.TryCreateCollectionRewardView(itemParameters, out var collectionItem))
            {
                return;
            }

            // The item view is disposed once the fly animation completes or throws.
            using var _ = collectionItem;
            // The target size is the collections table's view size, which is separate from the
            // placeholder size used to build the item.
            var viewSize = View.CollectionsTableComponent.CollectionViewSize;
            await _animationsFactory
                .CreateAccruedCollectionFlyAnimation(reward, collectionItem, viewSize, View, RoundSummaryContext)
                .StartActionAsync(FramePulse, CancellationToken);
        }
    }
}
