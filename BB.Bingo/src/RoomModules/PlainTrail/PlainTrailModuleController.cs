/*
 * Controls the PlainTrail room module. OnLoadAsync loads the module's asset bundles and then its
 * config, and stores the config on the shared info provider. OnStart subscribes to room events
 * that show and hide two groups of child controllers. The pre-round widget and pre-round mode
 * controllers are created together when the room basis activates, a round summary completes or the
 * purchase-bundles tutorial completes, and they are removed when a user round starts or that
 * tutorial starts. The round feature bar is created when cards load, provided PlainTrail holds the
 * top round-badge priority, and it is removed when a round summary starts.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.PlainTrail.Common;
using BB.Bingo.RoomModules.PlainTrail.Common.Models;
using BB.Bingo.RoomModules.PlainTrail.PreRoundMode;
using BB.Bingo.RoomModules.PlainTrail.PreRoundWidget;
using BB.Bingo.RoomModules.PlainTrail.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.ResourceConfig;
using System.Collections.Generic;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;

namespace BB.Bingo.RoomModules.PlainTrail
{
    internal class PlainTrailModuleController : ModuleControllerBase
    {
        /// <summary>
        /// Built once in the constructor and loaded in OnLoadAsync.
        /// </summary>
        private readonly ILoader _moduleAssetsLoader;
        private readonly IPlainTrailInfoProvider _plainTrailInfoProvider;
        private readonly IPlainTrailPathResolver _plainTrailPathResolver;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;

        /// <summary>
        /// Set only while ActivatePreRoundWidgetsAsync awaits the two creations.
        /// DeactivatePreRoundWidgets uses it to cancel them mid-flight.
        /// </summary>
        private CancellationTokenSource _createPreRoundControllersTokenSource;
        /// <summary>
        /// Registered in OnInitialize, read in OnBingoCardsLoaded and unregistered in OnDispose.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private PlainTrailRoundFeatureBarController _roundFeatureBarController;
        private PlainTrailPreRoundWidgetController _preRoundWidgetController;
        private PlainTrailPreRoundModeController _preRoundModeController;
        public override bool HasFastInitialization => true;

        public PlainTrailModuleController(
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IPlainTrailPathResolver plainTrailPathResolver,
            IPlainTrailInfoProvider plainTrailInfoProvider,
            IResourceConfigLoader resourceConfigLoader,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView bingoRoomLayoutView,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            BingoEventAggregator bingoEventAggregator)
        {
            _plainTrailPathResolver = plainTrailPathResolver;
            _plainTrailInfoProvider = plainTrailInfoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _createControllerCommand = createControllerCommand;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _createControllerCommand = createControllerCommand;
            _bingoEventAggregator = bingoEventAggregator;


            // The loader is keyed by the module Id and also includes the optional bundle ids the
            // path resolver returns.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(plainTrailInfoProvider.Id)
                .WithOptionalBundles(plainTrailPathResolver.GetOptionalBundleIds())
                .Build();
        }

        protected override void OnInitialize()
        {
            // Registers PlainTrail's entry in the "RoundBadge" priority group. OnBingoCardsLoaded
            // later asks the service whether this entry is on top.
            _roundBadgePriorityItem =
                _bingoRoomPriorityService.RegisterItemFor<RoundBadgePriority>("RoundBadge", RoundBadgePriority.PlainTrail, true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            // Cancellation is checked after each await. A cancelled load skips the remaining
            // steps, so assets may be unloaded and Config keeps whatever value it had before.
            await base.OnLoadAsync(token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader
                .LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            // The config is read only after the assets have loaded, with PlainTrailConfig.Default
            // passed as the fallback value.
            _plainTrailInfoProvider.Config = await _resourceConfigLoader
                .GetConfigOrDefaultAsync(_plainTrailPathResolver.ResolveConfigPath(), PlainTrailConfig.Default, token);
        }

        protected override void OnStart()
        {
            // Each Subscribe here is paired with an Unsubscribe in OnStop. A new handler must be
            // added to both, or it stays attached after the controller stops.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
        }

        protected override void OnDispose()
        {
            // Removes both child groups. Deactivating the pre-round widgets also cancels any
            // creation still pending.
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);
            DeactivateRoundFeatureBar();
            DeactivatePreRoundWidgets();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case RoomBasisWasActivated _:
                    // The returned task is discarded, so the event is reported as handled at once
                    // while creation continues. This event is never forwarded to base.HandleEvent.
                    _ = ActivatePreRoundWidgetsAsync();
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Declared async void to match the void handlers subscribed in OnStart. The awaited
        /// activation keeps running after the event has been raised.
        /// </summary>
        private async void OnPurchaseBundlesTutorialCompleted()
        {
            await ActivatePreRoundWidgetsAsync();
        }

        private async void OnRoundSummaryCompleted()
        {
            await ActivatePreRoundWidgetsAsync();
        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            DeactivatePreRoundWidgets();
        }

        private void OnUserRoundStarting()
        {
            DeactivatePreRoundWidgets();
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // The feature bar is created only while PlainTrail's round-badge entry is top
            // priority. Otherwise loading the cards has no effect here.
            if (_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
            {
                ActivateRoundFeatureBar(cards);
            }
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundFeatureBar();
        }

        private async Task ActivatePreRoundWidgetsAsync()
        {
            // While the tutorial is in progress no pre-round controllers are created.
            if (_bffModuleInfoProvider.IsTutorialInProgress)
            {
                return;
            }

            // The source is linked to StopToken, so stopping the controller also cancels both
            // creations. It is kept in a field so DeactivatePreRoundWidgets can cancel it as well.
            // Both creations run concurrently and share the token.
            using (_createPreRoundControllersTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                await Task.WhenAll(
                    ActivatePreRoundProgressWidgetAsync(_createPreRoundControllersTokenSource.Token),
                    ActivatePreRoundModeControllerAsync(_createPreRoundControllersTokenSource.Token));
            }

            // The using block has already disposed the source. Clearing the field keeps
            // DeactivatePreRoundWidgets from calling Cancel on a disposed CancellationTokenSource,
            // which throws ObjectDisposedException.
            _createPreRoundControllersTokenSource = null;
        }

        private async Task ActivatePreRoundProgressWidgetAsync(CancellationToken cancellationToken)
        {
            // The widget is parented to the layout's OverRoomMidPlaceholder.
            var operationResult = await _createControllerCommand
                .CreateControllerAsync<PlainTrailPreRoundWidgetController>(
                    null,
                    ViewContext,
                    _bingoRoomLayoutView.OverRoomMidPlaceholder,
                    null,
                    cancellationToken);

            // The controller is stored and added as a child only when the operation completed.
            // Otherwise the field keeps its previous value.
            if (operationResult.IsCompleted)
            {
                _preRoundWidgetController = operationResult.Result;
                AddController(_preRoundWidgetController);
            }
        }

        private async Task ActivatePreRoundModeControllerAsync(CancellationToken cancellationToken)
        {
            // The mode controller is placed on this module's own Canvas rather than on a layout
            // placeholder.
            var operationResult = await _createControllerCommand
                .CreateControllerAsync<PlainTrailPreRoundModeController>(
                    null,
                    ViewContext,
                    Canvas,
                    null,
                    cancellationToken);

            if (operationResult.IsCompleted)
            {
                _preRoundModeController = operationResult.Result;
                AddController(_preRoundModeController);
            }
        }

        private void DeactivatePreRoundWidgets()
        {
            // Cancels any creation still in flight, then removes whichever children exist. Nulling
            // the fields makes a repeated call harmless, since RemoveIfNotNull then skips them.
            _createPreRoundControllersTokenSource?.Cancel();
            this.RemoveIfNotNull(_preRoundWidgetController);
            _preRoundWidgetController = null;
            this.RemoveIfNotNull(_preRoundModeController);
            _preRoundModeController = null;
        }

        private void ActivateRoundFeatureBar(IReadOnlyCollection<IBingoCard> cards)
        {
            // The loaded cards are passed in as constructor parameters. The bar is created and
            // added under this controller in one synchronous call, on Canvas.
            var parameters = new PlainTrailRoundFeatureBarController.Parameters(cards);
            _roundFeatureBarController = _createControllerCommand
                .CreateAndAddController<PlainTrailRoundFeatureBarController, PlainTrailRoundFeatureBarController.Parameters>(
                    this,
                    parameters,
                    null,
                    ViewContext,
                    Canvas);
        }

        private void DeactivateRoundFeatureBar()
        {
            // Resetting the field lets this run again, from OnRoundSummaryStarted and from
            // OnDispose, without effect.
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }
    }
}
