/*
 * Controls the Thanksgiving module inside a bingo room. It loads the module's assets and config,
 * then creates and removes its child controllers in response to room events. Pre-round widgets are
 * created when the room basis is activated, a round summary completes, or the purchase bundles
 * tutorial completes, but not while a tutorial is in progress. They are removed when a user round
 * starts, that tutorial starts, or the controller is disposed. A round feature bar is added when
 * cards load, if the round model allows it, and removed when a round summary starts. Boost state
 * is recorded when cards are bought and passed on to the feature bar.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundModesWidget;
using BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget;
using BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.Features.ResourceConfig;
using Core;
using Core.Utils;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving
{
    /// <summary>
    /// Event handlers are wired in OnStart and unwired in OnStop, and both use the same seven
    /// events.
    /// </summary>
    internal class ThanksgivingModuleController : ModuleControllerBase
    {
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IThanksgivingPathResolver _thanksgivingPathResolver;
        private readonly IThanksgivingInfoProvider _thanksgivingInfoProvider;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly Func<BoostType, IBingoRoomBoostHolder> _boostHolderFactory;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Created in OnInitialize. OnCardsBuying dereferences it with !, so initialization must
        /// happen before any purchase event.
        /// </summary>
        private IBingoRoomBoostHolder? _boostHolder;
        private ThanksgivingPreRoundModesWidgetController? _preRoundModesWidgetController;
        private ThanksgivingPreRoundProgressWidgetController? _preRoundProgressWidgetController;
        private ThanksgivingPreRoundBffWidgetController? _preRoundBffWidgetController;
        /// <summary>
        /// Set only while pre-round widgets are being created, so DeactivatePreRoundWidgets can
        /// cancel a creation still in progress.
        /// </summary>
        private CancellationTokenSource? _createPreRoundWidgetControllersTokenSource;
        private ThanksgivingRoundFeatureBarController? _roundFeatureBarController;
        /// <summary>
        /// Records the boost state at card purchase. ActivateRoundFeatureBar reads it later, so the
        /// feature bar sees the value from the latest CardsBuying event.
        /// </summary>
        private bool _isBoostActive;
        
        /// <summary>
        /// Pre-round widgets stay off while the tutorial is in progress.
        /// </summary>
        private bool IsPreRoundWidgetEnabled => !_bffModuleInfoProvider.IsTutorialInProgress;

        public ThanksgivingModuleController(IBffModuleInfoProvider bffModuleInfoProvider,
            IThanksgivingPathResolver thanksgivingPathResolver,
            IThanksgivingInfoProvider thanksgivingInfoProvider, BingoEventAggregator bingoEventAggregator,
            IBingoRoomLayoutView bingoRoomLayoutView, ICreateControllerCommand createControllerCommand,
            IResourceConfigLoader resourceConfigLoader, IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory)
        {
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _thanksgivingInfoProvider = thanksgivingInfoProvider;
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _createControllerCommand = createControllerCommand;
            _thanksgivingPathResolver = thanksgivingPathResolver;
            _resourceConfigLoader = resourceConfigLoader;
            _boostHolderFactory = boostHolderFactory;

            // The asset loader is scoped to this module's id and bundle paths, and OnLoadAsync
            // runs it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(thanksgivingInfoProvider.Id)
                .WithBundlesContainer(thanksgivingPathResolver)
                .Build();
        }

        protected override void OnInitialize()
        {
            _boostHolder = _boostHolderFactory.Invoke(BoostType.Collect);
        }

        /// <summary>
        /// Runs in order: base loading, then module assets, then config. Each step is skipped once
        /// the token is cancelled.
        /// </summary>
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            var thanksgivingConfigOperationResult =
                await _resourceConfigLoader.GetConfigAsync<ThanksgivingConfig>(
                    _thanksgivingPathResolver.ResolveConfigPath(),
                    token);

            // When config loading does not complete, ThanksgivingConfig.Default is used, so Config
            // is set whenever loading reaches this point.
            _thanksgivingInfoProvider.Config = thanksgivingConfigOperationResult.IsCompleted
                ? thanksgivingConfigOperationResult.Result
                : ThanksgivingConfig.Default;
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
        }

        /// <summary>
        /// RoomBasisWasActivated is handled here and reported as handled by returning true. Every
        /// other event goes to the base class.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is RoomBasisWasActivated)
            {
                TryToActivatePreRoundWidgets();
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Unsubscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Unsubscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Unsubscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        /// <summary>
        /// Removes both kinds of child controller, and cancels any widget creation still running.
        /// </summary>
        protected override void OnDispose()
        {
            DeactivatePreRoundWidgets();
            DeactivateRoundFeatureBar();
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateRoundFeatureBar();
        }

        private void OnPurchaseBundlesTutorialCompleted()
        {
            TryToActivatePreRoundWidgets();
        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            DeactivatePreRoundWidgets();
        }

        private void OnRoundSummaryCompleted()
        {
            TryToActivatePreRoundWidgets();
        }

        private void OnUserRoundStarting()
        {
            DeactivatePreRoundWidgets();
        }

        /// <summary>
        /// The feature bar is added only when the round model marks the side widget as active. It
        /// gets the loaded cards.
        /// </summary>
        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            if (_thanksgivingInfoProvider.RoundModel.IsSideWidgetActive)
            {
                ActivateRoundFeatureBar(cards);
            }
        }

        /// <summary>
        /// Only the boost state is kept; the number of cards bought is not used.
        /// </summary>
        private void OnCardsBuying(int cardsAmount)
        {
            _isBoostActive = _boostHolder!.IsActive;
        }

        /// <summary>
        /// This is async void, so event handlers can start it without awaiting it.
        /// </summary>
        private async void TryToActivatePreRoundWidgets()
        {
            if (!IsPreRoundWidgetEnabled)
            {
                return;
            }

            // Linking to StopToken means that stopping the controller also cancels widget
            // creation. The field lets DeactivatePreRoundWidgets cancel it earlier. The source is
            // disposed when the using block ends.
            using (_createPreRoundWidgetControllersTokenSource =
                   CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                // The widget type from the info model selects the layout. Bff creates one widget.
                // Merged, and any other value, create the progress and modes widgets in parallel.
                switch (_thanksgivingInfoProvider.InfoModel.PreRoundWidgetType)
                {
                    case Features.Communication.Authentication.Dto.PreRoundWidgetType.Bff:
                        await ActivatePreRoundBffWidgetAsync(_createPreRoundWidgetControllersTokenSource.Token);

                        break;
                    case Features.Communication.Authentication.Dto.PreRoundWidgetType.Merged:
                    default:
                        await Task.WhenAll(TryToActivatePreRoundWidgetAsync(_createPreRoundWidgetControllersTokenSource.Token),
                            TryToActivatePreRoundModesWidgetAsync(_createPreRoundWidgetControllersTokenSource.Token));

                        break;
                }
            }

            // Clearing the field after disposal stops a later deactivation from cancelling a
            // source that has already been disposed.
            _createPreRoundWidgetControllersTokenSource = null;
        }

        /// <summary>
        /// Places the progress widget in the room layout's over-room middle placeholder.
        /// </summary>
        private async Task TryToActivatePreRoundWidgetAsync(CancellationToken token)
        {
            var preRoundProgressWidgetResult = await _createControllerCommand
                .CreateControllerAsync<ThanksgivingPreRoundProgressWidgetController>(asyncInitializer: null,
                    ViewContext,
                    _bingoRoomLayoutView.OverRoomMidPlaceholder,
                    token: token);

            // The controller is stored and added only when creation completed. A cancelled
            // creation leaves the field null.
            if (preRoundProgressWidgetResult.IsCompleted)
            {
                _preRoundProgressWidgetController = preRoundProgressWidgetResult.Result;
                AddController(_preRoundProgressWidgetController);
            }
        }

        /// <summary>
        /// No parent node is passed here, unlike the other two widgets.
        /// </summary>
        private async Task TryToActivatePreRoundModesWidgetAsync(CancellationToken token)
        {
            var preRoundModesWidgetResult = await _createControllerCommand
                .CreateControllerAsync<ThanksgivingPreRoundModesWidgetController>(asyncInitializer: null,
                    ViewContext,
                    token: token);

            if (preRoundModesWidgetResult.IsCompleted)
            {
                _preRoundModesWidgetController = preRoundModesWidgetResult.Result;
                AddController(_preRoundModesWidgetController);
            }
        }

        /// <summary>
        /// Places the Bff widget over the first card selection rack placeholder of the purchase
        /// bundles view.
        /// </summary>
        private async Task ActivatePreRoundBffWidgetAsync(CancellationToken token)
        {
            var BffWidgetResult = await _createControllerCommand
                .CreateControllerAsync<ThanksgivingPreRoundBffWidgetController>(asyncInitializer: null,
                    ViewContext,
                    _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(0),
                    token: token);

            if (BffWidgetResult.IsCompleted)
            {
                _preRoundBffWidgetController = BffWidgetResult.Result;
                AddController(_preRoundBffWidgetController);
            }
        }
        
        /// <summary>
        /// Built synchronously under Canvas, using the cards and the boost state recorded at
        /// purchase.
        /// </summary>
        private void ActivateRoundFeatureBar(IReadOnlyCollection<IBingoCard> cards)
        {
            var parameters = new ThanksgivingRoundFeatureBarController.Parameters(cards, _isBoostActive);

            _roundFeatureBarController = _createControllerCommand
                .CreateAndAddController<ThanksgivingRoundFeatureBarController, ThanksgivingRoundFeatureBarController.Parameters>(
                    parentController: this,
                    parameters: parameters,
                    viewContext: ViewContext,
                    parentNode: Canvas);
        }

        /// <summary>
        /// Cancels any creation still in progress first, then removes each widget controller that
        /// exists and clears its field. This is also how results that are still pending when
        /// cancelled end up not being added.
        /// </summary>
        private void DeactivatePreRoundWidgets()
        {
            _createPreRoundWidgetControllersTokenSource?.Cancel();
            this.RemoveIfNotNull(_preRoundProgressWidgetController);
            _preRoundProgressWidgetController = null;
            this.RemoveIfNotNull(_preRoundModesWidgetController);
            _preRoundModesWidgetController = null;
            this.RemoveIfNotNull(_preRoundBffWidgetController);
            _preRoundBffWidgetController = null;
        }

        /// <summary>
        /// Removes the feature bar if one exists and clears the field, so a later cards-loaded
        /// event can create a new one.
        /// </summary>
        private void DeactivateRoundFeatureBar()
        {
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }
    }
}
