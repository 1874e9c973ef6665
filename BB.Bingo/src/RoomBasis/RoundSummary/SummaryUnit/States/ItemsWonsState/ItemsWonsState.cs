/*
 * Runs one round-summary step that shows the collection items won in the round. On entry it builds
 * a fly-reward view for each reward whose item belongs to the city's collection, shows those views
 * and a count text, and then takes one of two paths. Series cities exit after a fixed delay. Other
 * cities show share buttons, and the state exits when collect is pressed, when sharing finishes,
 * or when the buttons hide on their timer. Cancellation is checked after each awaited step, and
 * any view built after cancellation is disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.CollectionItems;
using BB.Features.Feed;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using Core;
using Core.Utils;
using Monosyne;
using static Monosyne.GameTimer;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryUnit.States.ItemsWonsState
{
    class ItemsWonsState : RoundSummaryStateWithShare<IItemsWonStateView>
    {
        /// <summary>
        /// These parameters are also passed to the base; Collections and FeedpostModel are read
        /// from this copy.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly IFeedpostSharingCommand _feedpostSharingCommand;
        private readonly IRoundSummaryRewardItemsFactory _rewardItemsFactory;

        public ItemsWonsState(
            Parameters parameters,
            IUiFactory uiFactory,
            IFeedpostSharingCommand feedpostSharingCommand,
            IRoundSummaryRewardItemsFactory rewardItemsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummarySettings roundSummaryShareStateSettings
        ) : base(
            parameters,
            uiFactory,
            itemsHandlers,
            roundSummaryShareStateSettings
        )
        {
            _parameters = parameters;
            _feedpostSharingCommand = feedpostSharingCommand;
            _rewardItemsFactory = rewardItemsFactory;
        }

        public override int Order => 72;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Each await below can outlast a cancellation, so the token is checked again after
            // every step and the state exits instead of showing more.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // Views are built one at a time. Rewards whose item is not in the city's collection,
            // or whose view fails to build, are skipped.
            var createCollectionsResult =
                await CreateCollectionsItemsAsync(_parameters.Collections, CancellationToken);
            if (createCollectionsResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var collectionsItems = createCollectionsResult.Result;
            await StateView.ShowItemsWonAsync(collectionsItems);
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The text gets the number of views actually created. For example, three rewards where
            // one item is unknown give two views and a count of two.
            await StateView.ShowItemsWonTextAsync(collectionsItems.Count);
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // Series cities skip sharing and exit after a fixed delay paced by GameTimer's frame
            // pulse. Other cities exit from one of the button or timer handlers below.
            if (RoundSummaryContext.CityInfo.IsSeries)
            {
                await Wait(RoundSummaryConstants.CollectionDelayForSeriesCitiesTimerMs, FramePulse);
                DoExit();
            }
            else
            {
                await WaitAndShowShareButtonsAsync();
            }
        }

        protected override async Task OnExitingAsync()
        {
            // Hiding is skipped after cancellation, but the base exit still runs in both cases.
            if (!CancellationToken.IsCancellationRequested)
            await StateView.HideItemsWonAsync(_parameters.Collections.Count);

            await base.OnExitingAsync();
        }

        protected override void OnCollectButtonClicked()
        {
            base.OnCollectButtonClicked();
            DoExit();
        }

        /// <summary>
        /// The exit waits until the feed post command has finished.
        /// </summary>
        protected override async void OnShareButtonClicked()
        {
            base.OnShareButtonClicked();
            await ShareItemsAsync();
            DoExit();
        }

        protected override void OnButtonsHiddenByTimer()
        {
            base.OnButtonsHiddenByTimer();
            DoExit();
        }

        private Task ShareItemsAsync()
        {
            return _feedpostSharingCommand.ExecuteAsync(Controller, _parameters.FeedpostModel);
        }

        private async Task<OperationResult<List<ICollectionFlyRewardView>>> CreateCollectionsItemsAsync(
            IEnumerable<RewardModel> rewards,
            CancellationToken token
        )
        {
            var items = new List<ICollectionFlyRewardView>();
            foreach (var collectionReward in rewards)
            {
                var createCollectionItemResult = await CreateCollectionItemAsync(collectionReward.ItemId, token);
                if (createCollectionItemResult.IsCompleted)
                {
                    items.Add(createCollectionItemResult.Result);
                }

                // If cancellation arrives after any reward, every view built so far is disposed
                // and an empty result is returned. The caller passes the same token, so its own
                // check then leads to exit.
                if (token.IsCancellationRequested)
                {
                    items.ForEach(i => i.Dispose());
                    return new OperationResult<List<ICollectionFlyRewardView>>();
                }
            }

            return new OperationResult<List<ICollectionFlyRewardView>>(items);
        }

        private async Task<OperationResult<ICollectionFlyRewardView>> CreateCollectionItemAsync(
            int id,
            CancellationToken token
        )
        {
            // An item id missing from the city's collection gives an empty result without asking
            // the factory.
            var hasCollectionItem = RoundSummaryContext.CityInfo.CollectionItems.HasItems(c => c.Id == id);
            if (!hasCollectionItem)
            {
                return new OperationResult<ICollectionFlyRewardView>();
            }

            var createCollectionItemResult = await _rewardItemsFactory.CreateCollectionRewardViewAsync(
                new CollectionFlyRewardParameters(id, StateView.WonItemDefaultSize,
                    new CollectionItemValidationParameters(RoundSummaryContext.CityInfo.Id, nameof(ItemsWonsState)),
                    RoundSummaryContext.CityInfo.CollectionType).WithFrame(),
                token
            );
            // A view that finished building after cancellation is disposed here, so the caller
            // never receives it.
            if (createCollectionItemResult.IsCompleted && token.IsCancellationRequested)
            {
                createCollectionItemResult.Result.Dispose();
                return new OperationResult<ICollectionFlyRewardView>();
            }

            return createCollectionItemResult;
        }

        public class Parameters : RoundSummaryStateParameters
        {
            public readonly FeedpostModel FeedpostModel;
            public IReadOnlyCollection<RewardModel> Collections;

            /// <summary>
            /// The base gets an empty reward array. The won collections are held in Collections
            /// instead.
            /// </summary>
            public Parameters(
                IReadOnlyCollection<RewardModel> collections,
                FeedpostModel feedpostModel
            ) : base(new RewardModel[0])
            {
                Collections = collections;
                FeedpostModel = feedpostModel;
            }
        }
    }
}
