/*
 * Drives the bingo progressive module's widgets through the room's round cycle. Initialization
 * registers a round-badge priority item, loading fetches the module's assets, and start and stop
 * subscribe and unsubscribe three room events. On room activation, and again when a round summary
 * starts, it creates the pre-round progress and upgrade widgets. Buying cards removes both, and
 * cancels any progress widget still being created. When cards load, the in-round progress bar is
 * created only if this module's badge has top priority. Each widget is stored in a field and
 * removed before a replacement is stored.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.BingoProgressive.Common;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget;
using BB.Bingo.RoomModules.BingoProgressive.PreRoundUpgradeWidget;
using BB.Bingo.RoomModules.BingoProgressive.RoundProgressBar;
using BB.Commands;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BingoProgressive
{
    class BingoProgressiveModuleController : ModuleControllerBase
    {
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;

        private BingoProgressivePreRoundProgressWidgetController _preRoundProgressWidgetController;
        private BingoProgressivePreRoundUpgradeWidgetController _preRoundUpgradeWidgetController;
        private BingoProgressiveRoundProgressController _progressiveRoundProgressController;
        private ObservablePriorityItem<RoundBadgePriority> _priorityItem;

        /// <summary>
        /// Cancelled when cards are bought and replaced with a fresh source when a round summary
        /// starts. Starting uncancelled lets the first room activation create the pre-round
        /// progress widget.
        /// </summary>
        private System.Threading.CancellationTokenSource _cardsBoughtCancelationTokenSource = new System.Threading.CancellationTokenSource();

        public BingoProgressiveModuleController(
            IBingoRoomPriorityService bingoRoomPriorityService,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator bingoEventAggregator,
            IBingoProgressivePathResolver pathResolver,
            IBingoProgressiveInfoProvider infoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            ICreateControllerCommand createControllerCommand)
        {
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;

            // The loader is built once, scoped to this module's id, with the path resolver as its
            // bundles container. It is only run later in OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id).WithBundlesContainer(pathResolver).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // Registered under the "RoundBadge" set with the BingoProgressive priority.
            // OnBingoCardsLoaded later checks it, and OnDispose unregisters it.
            _priorityItem = _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.BingoProgressive, true);
        }

        protected override async System.Threading.Tasks.Task OnLoadAsync(System.Threading.CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // If cancellation arrives while the base load runs, the module's own assets are not
            // loaded.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Each subscription is matched by an Unsubscribe of the same handler in OnStop, so
            // stopping leaves no handlers attached.
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_priorityItem);
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Room activation is consumed here by returning true; any other event goes to the base
            // handler.
            if (e is RoomBasisWasActivated)
            {
                ActivatePreRoundProgressWidget();
                ActivatePreRoundUpgradeWidget();

                return true;
            }

            return base.HandleEvent(e);
        }

        private async void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // If another module's badge outranks this one, no progress bar is created for these
            // cards.
            if (_bingoRoomPriorityService.IsTopPriority(_priorityItem))
            {
                await ActivateRoundProgressWidgetAsync(cards);
            }
        }

        private async System.Threading.Tasks.Task ActivateRoundProgressWidgetAsync(IReadOnlyCollection<IBingoCard> cards)
        {
            var parameters = new BingoProgressiveRoundProgressParameters { Cards = cards };
            // No holder is passed and the call is tied only to StopToken, so stopping the module
            // abandons the creation.
            var operationResult = await _createControllerCommand.CreateControllerAsync<BingoProgressiveRoundProgressController, BingoProgressiveRoundProgressParameters>(
                parameters,
                null,
                ViewContext,
                null,
                null,
                StopToken);
            // A creation that did not complete, for example because it was cancelled, leaves the
            // stored controller unchanged.
            if (!operationResult.IsCompleted)
            {
                return;
            }

            _progressiveRoundProgressController = operationResult.Result;
            AddController(_progressiveRoundProgressController);
        }

        private void OnCardsBuying(int _)
        {
            // Cancelling aborts a pre-round progress widget still being created through the linked
            // token. It also makes later ActivatePreRoundProgressWidget calls return at once until
            // a round summary installs a new source.
            _cardsBoughtCancelationTokenSource.Cancel();

            DeactivatePreRoundProgressWidget();
            DeactivatePreRoundUpgradeWidget();
        }

        private void OnRoundSummaryStarted()
        {
            // A new source re-enables pre-round progress widget creation for the next round.
            _cardsBoughtCancelationTokenSource = new System.Threading.CancellationTokenSource();

            // The bar is removed first. The two widget activations are async void and not awaited,
            // so they may finish in either order.
            DeactivateRoundProgressWidget();
            ActivatePreRoundUpgradeWidget();
            ActivatePreRoundProgressWidget();
        }

        private void DeactivateRoundProgressWidget()
        {
            RemoveIfNotNull(_progressiveRoundProgressController);
            _progressiveRoundProgressController = null;
        }

        private async void ActivatePreRoundProgressWidget()
        {
            if (_cardsBoughtCancelationTokenSource.Token.IsCancellationRequested)
            {
                return;
            }

            // The linked token cancels if either cards are bought or the module stops, whichever
            // comes first.
            var linkedCancellationTokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(_cardsBoughtCancelationTokenSource.Token, StopToken);

            var operationResult = await _createControllerCommand.CreateControllerAsync<BingoProgressivePreRoundProgressWidgetController>(
                null,
                ViewContext,
                _bingoRoomLayoutView.OverRoomMidPlaceholder,
                null,
                linkedCancellationTokenSource.Token);

            if (!operationResult.IsCompleted)
            {
                return;
            }

            // The previous widget is removed only after the new one exists. If activation runs
            // twice, from room activation and then from a round summary, the latest completion
            // replaces the earlier widget instead of adding a second.
            DeactivatePreRoundProgressWidget();
            _preRoundProgressWidgetController = operationResult.Result;
            AddController(_preRoundProgressWidgetController);
        }

        private void DeactivatePreRoundProgressWidget()
        {
            RemoveIfNotNull(_preRoundProgressWidgetController);
            _preRoundProgressWidgetController = null;
        }

        private async void ActivatePreRoundUpgradeWidget()
        {
            // The upgrade widget is placed on Canvas and depends only on StopToken. Buying cards
            // does not cancel a creation already in progress, and one that completes afterwards is
            // still added.
            var operationResult = await _createControllerCommand.CreateControllerAsync<BingoProgressivePreRoundUpgradeWidgetController>(
                null,
                ViewContext,
                Canvas,
                null,
                StopToken);

            if (!operationResult.IsCompleted)
            {
                return;
            }

            DeactivatePreRoundUpgradeWidget();
            _preRoundUpgradeWidgetController = operationResult.Result;
            AddController(_preRoundUpgradeWidgetController);
        }

        private void DeactivatePreRoundUpgradeWidget()
        {
            RemoveIfNotNull(_preRoundUpgradeWidgetController);
            _preRoundUpgradeWidgetController = null;
        }

        private void RemoveIfNotNull(ControllerBase controller)
        {
            // Fields are null before the first activation and after each deactivation, so removal
            // is skipped in those cases.
            if (controller is null)
            {
                return;
            }

            RemoveController(controller, true);
        }
    }
}
