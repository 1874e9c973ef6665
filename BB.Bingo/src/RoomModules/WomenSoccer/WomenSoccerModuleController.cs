/*
 * Runs the women soccer module inside a bingo room. It loads the module's assets and config,
 * registers a round-badge priority item and a boost holder, and adds a minigame step to the room
 * start flow. Room events drive two groups of child controllers. The pre-round widgets are created
 * when the room basis activates, after the round summary, or after the purchase tutorial, and
 * removed when a round, summary, or tutorial starts. The round feature bar is added on card load
 * only while this module's badge has top priority. Boost state is snapshotted at card purchase and
 * fed to the feature bar and dynamic pattern data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Exception;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Minigame.Common;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.ObservableRepository;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.RoomModules.DynamicPattern.Card;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget;
using BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget;
using BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;
using Core;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.ResourceConfig;
using Newtonsoft.Json;

namespace BB.Bingo.RoomModules.WomenSoccer
{
    internal class WomenSoccerModuleController : ModuleControllerBase
    {
        private readonly ILoader _moduleAssetsLoader;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IWomenSoccerPathResolver _womenSoccerPathResolver;
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBffModuleInfoProvider _bffModuleInfoProvider;
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly Func<BoostType, IBingoRoomBoostHolder> _boostHolderFactory;
        private readonly IBingoDataObservableRepository _bingoDataObservableRepository;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly IShowBingoMiniGameCommand _showBingoMiniGameCommand;
        private readonly IWomenSoccerMiniGameFactory _womenSoccerMiniGameFactory;
        /// <summary>
        /// Created in OnInitialize and disposed in OnDispose, so OnDispose relies on OnInitialize
        /// having run.
        /// </summary>
        private IBingoRoomBoostHolder _boostHolder;
        private WomenSoccerRoundFeatureBarController _roundFeatureBarController;
        /// <summary>
        /// Snapshot of the boost state taken in OnCardsBuying, later passed to the round feature
        /// bar. It stays false until the first purchase.
        /// </summary>
        private bool _isBoostActive;
        /// <summary>
        /// Registered under "RoundBadge" and compared with other items to decide whether this
        /// module shows the round feature bar.
        /// </summary>
        private ObservablePriorityItem<RoundBadgePriority> _roundBadgePriorityItem;
        private WomenSoccerPreRoundSideWidgetController _preRoundSideWidgetController;
        private WomenSoccerPreRoundProgressWidgetController _preRoundProgressWidgetController;
        /// <summary>
        /// Non-null only while ActivatePreRoundWidgets is creating controllers. This lets
        /// DeactivatePreRoundWidgets cancel creations that are still in flight.
        /// </summary>
        private CancellationTokenSource _createPreRoundWidgetControllersTokenSource;
        private WomenSoccerPreRoundBffWidgetController _preRoundBffWidgetController;

        public WomenSoccerModuleController(
            IWomenSoccerPathResolver womenSoccerPathResolver,
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IResourceConfigLoader resourceConfigLoader,
            ICreateControllerCommand createControllerCommand,
            IBingoRoomLayoutView bingoRoomLayoutView,
            BingoEventAggregator bingoEventAggregator,
            IBffModuleInfoProvider bffModuleInfoProvider,
            IBingoRoomPriorityService bingoRoomPriorityService,
            Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
            IBingoDataObservableRepository bingoDataObservableRepository,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IShowBingoMiniGameCommand showBingoMiniGameCommand,
            IWomenSoccerMiniGameFactory womenSoccerMiniGameFactory)
        {
            _womenSoccerPathResolver = womenSoccerPathResolver;
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _createControllerCommand = createControllerCommand;
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _bingoEventAggregator = bingoEventAggregator;
            _bffModuleInfoProvider = bffModuleInfoProvider;
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _boostHolderFactory = boostHolderFactory;
            _bingoDataObservableRepository = bingoDataObservableRepository;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _showBingoMiniGameCommand = showBingoMiniGameCommand;
            _womenSoccerMiniGameFactory = womenSoccerMiniGameFactory;

            // The loader is bound to this module's id and includes the path resolver's optional
            // bundles; OnLoadAsync uses it.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(womenSoccerInfoProvider.Id)
                .WithOptionalBundles(womenSoccerPathResolver.GetOptionalBundleIds()).Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // The boost type is named WomanSoccer, singular, in BoostType.
            _boostHolder = _boostHolderFactory(BoostType.WomanSoccer);
            _roundBadgePriorityItem = _bingoRoomPriorityService.RegisterItemFor(
                "RoundBadge", RoundBadgePriority.WomenSoccer);
            
            // The minigame runs as one step of the room start flow, placed by its
            // ShowWomenSoccerMinigame priority.
            _bingoRoomFlowBuilder.RoomStartFlowBuilder
                .WithTask(StartMiniGameAsync, RoomShowFlowStepPriority.ShowWomenSoccerMinigame);
        }

        /// <summary>
        /// Loads in sequence: base, module assets, then config. The token is checked between steps,
        /// so a cancelled load never reaches config and leaves the provider's Config unset.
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

            await LoadConfigAsync(token);
        }

        protected override void OnStart()
        {
            // Each subscription here has a matching Unsubscribe in OnStop. Any handler added here
            // must be removed there too, or it stays attached after the module stops.
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Completed.Subscribe(OnRoundSummaryCompleted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialStarted.Subscribe(OnPurchaseBundlesTutorialStarted);
            _bingoEventAggregator.Room.PurchaseBundlesTutorialCompleted.Subscribe(OnPurchaseBundlesTutorialCompleted);
            _bingoEventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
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

        protected override void OnDispose()
        {
            // Disposal also removes any live feature bar and pre-round widgets and cancels pending
            // widget creation.
            _boostHolder.Dispose();
            
            _bingoRoomPriorityService.UnregisterItem(_roundBadgePriorityItem);

            DeactivateRoundFeatureBar();
            DeactivatePreRoundWidgets();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Returning true marks the event as handled, so base.HandleEvent never sees
                // RoomBasisWasActivated.
                case RoomBasisWasActivated _:
                    ActivatePreRoundWidgets();
                    return true;
                default:
                    return base.HandleEvent(e);
            }
        }
        
        private async Task StartMiniGameAsync(
            BingoRoomFlowContext flowContext, CancellationToken token)
        {
            // The mini game is skipped entirely when the info provider reports it inactive.
            if (!_womenSoccerInfoProvider.IsMiniGameActive)
            {
                return;
            }

            try
            {
                OperationResult<IBingoMiniGame> createMiniGameResult =
                    await _womenSoccerMiniGameFactory.CreateMiniGameAsync(true, flowContext.ResponsibleController, token);
                if (createMiniGameResult.IsCancelled)
                {
                    return;
                }

                using IBingoMiniGame modMiniGame = createMiniGameResult.Result;
                // The using declaration disposes the minigame once the show command's task
                // completes or throws.
                await _showBingoMiniGameCommand.ExecuteAsync(modMiniGame, ViewContext, token);
            }
            catch (BingoGameException e)
            {
                _bingoEventAggregator.Room.RoomError.Raise(e);
            }
        }

        /// <summary>
        /// The purchase count argument is ignored; only the boost state at purchase time matters.
        /// </summary>
        private void OnCardsBuying(int _)
        {
            _isBoostActive = _boostHolder.IsActive;

            // TryGetValue leaves the out value null when "dynamic_pattern_data" is absent, so the
            // boost flag is written only when that data exists.
            _bingoDataObservableRepository.TryGetValue("dynamic_pattern_data",
                out ObservableItem<DynamicPatternData> dynamicPatternData);

            if (dynamicPatternData != null)
            {
                dynamicPatternData.Value.IsBoostActive = _isBoostActive;
            }
        }

        private void OnBingoCardsLoaded(IReadOnlyList<IBingoCard> cards)
        {
            // The feature bar is added only when this module's round badge outranks the others at
            // card load time.
            if (_bingoRoomPriorityService.IsTopPriority(_roundBadgePriorityItem))
            {
                ActivateRoundFeatureBar(cards);
            }
        }

        private void OnRoundSummaryStarted()
        {
            DeactivatePreRoundWidgets();
            DeactivateRoundFeatureBar();
        }

        /// <summary>
        /// If the load failed or was cancelled while the token was still live,
        /// WomenSoccerConfig.Default is used. Only cancellation of this token leaves Config
        /// untouched.
        /// </summary>
        private async Task LoadConfigAsync(CancellationToken token)
        {
            OperationResult<WomenSoccerConfig> getConfigResult =
                await _resourceConfigLoader.GetConfigAsync<WomenSoccerConfig>(
                    _womenSoccerPathResolver.ResolveConfigPath(), token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            _womenSoccerInfoProvider.Config = getConfigResult.IsCompleted
                ? getConfigResult.Result
                : WomenSoccerConfig.Default;
        }

        private void ActivateRoundFeatureBar(IReadOnlyCollection<IBingoCard> cards)
        {
            // The feature bar receives the cards and the boost flag from the latest OnCardsBuying
            // call.
            var parameters = new WomenSoccerRoundFeatureBarController.Parameters(cards, _isBoostActive);
            _roundFeatureBarController =
                _createControllerCommand.CreateAndAddController<WomenSoccerRoundFeatureBarController,
                    WomenSoccerRoundFeatureBarController.Parameters>(
                    this, parameters, viewContext: ViewContext, parent: Canvas);
        }

        private void DeactivateRoundFeatureBar()
        {
            // Nulling the field after removal means a repeated deactivation finds nothing to
            // remove.
            this.RemoveIfNotNull(_roundFeatureBarController);
            _roundFeatureBarController = null;
        }

        private void OnPurchaseBundlesTutorialCompleted()
        {
            ActivatePreRoundWidgets();
        }

        private void OnPurchaseBundlesTutorialStarted()
        {
            DeactivatePreRoundWidgets();
        }

        private void OnRoundSummaryCompleted()
        {
            ActivatePreRoundWidgets();
        }

        private void OnUserRoundStarting()
        {
            DeactivatePreRoundWidgets();
        }

        /// <summary>
        /// The method is async void, so callers cannot await it. Its effects are the widget fields
        /// set by the Activate*Async helpers. During a tutorial, activation is skipped, and
        /// OnPurchaseBundlesTutorialCompleted retries it.
        /// </summary>
        private async void ActivatePreRoundWidgets()
        {
            if (_bffModuleInfoProvider.IsTutorialInProgress)
            {
                return;
            }

            // The linked source cancels when StopToken fires or when DeactivatePreRoundWidgets
            // calls Cancel. The using block disposes it after the switch completes.
            using (_createPreRoundWidgetControllersTokenSource =
                CancellationTokenSource.CreateLinkedTokenSource(StopToken))
            {
                // A Bff widget type creates only the Bff widget. Every other value creates the
                // side and progress widgets concurrently.
                switch (_womenSoccerInfoProvider.InfoModel.PreRoundWidgetType)
                {
                    case PreRoundWidgetType.Bff:
                        await ActivatePreRoundBffWidgetAsync(
                            _createPreRoundWidgetControllersTokenSource.Token);
                        break;
                    default:
                        await Task.WhenAll(
                            ActivatePreRoundSideWidgetAsync(_createPreRoundWidgetControllersTokenSource.Token),
                            ActivatePreRoundProgressWidgetAsync(_createPreRoundWidgetControllersTokenSource.Token));
                        break;
                }
            }

            // Clears the field after disposal, so a later deactivation does not call Cancel on a
            // disposed source.
            _createPreRoundWidgetControllersTokenSource = null;
        }

        private async Task ActivatePreRoundSideWidgetAsync(CancellationToken token)
        {
            OperationResult<WomenSoccerPreRoundSideWidgetController> createPreRoundSideWidgetResult =
                await _createControllerCommand.CreateControllerAsync<WomenSoccerPreRoundSideWidgetController>(
                    viewContext: ViewContext, parent: Canvas, cancellationToken: token);

            // Only a completed result stores and adds the controller. On cancellation or failure
            // the field stays as it was.
            if (createPreRoundSideWidgetResult.IsCompleted)
            {
                _preRoundSideWidgetController = createPreRoundSideWidgetResult.Result;
                AddController(_preRoundSideWidgetController);
            }
        }

        private async Task ActivatePreRoundProgressWidgetAsync(CancellationToken token)
        {
            OperationResult<WomenSoccerPreRoundProgressWidgetController> createPreRoundProgressWidgetResult =
                await _createControllerCommand.CreateControllerAsync<WomenSoccerPreRoundProgressWidgetController>(
                    viewContext: ViewContext, parent: _bingoRoomLayoutView.OverRoomMidPlaceholder, cancellationToken: token);

            if (createPreRoundProgressWidgetResult.IsCompleted)
            {
                _preRoundProgressWidgetController = createPreRoundProgressWidgetResult.Result;
                AddController(_preRoundProgressWidgetController);
            }
        }

        private async Task ActivatePreRoundBffWidgetAsync(CancellationToken token)
        {
            OperationResult<WomenSoccerPreRoundBffWidgetController> createPreRoundBffWidgetResult =
                await _createControllerCommand.CreateControllerAsync<WomenSoccerPreRoundBffWidgetController>(
                    viewContext: ViewContext, parent: _bingoRoomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder(), cancellationToken: token);

            if (createPreRoundBffWidgetResult.IsCompleted)
            {
                _preRoundBffWidgetController = createPreRoundBffWidgetResult.Result;
                AddController(_preRoundBffWidgetController);
            }
        }

        private void DeactivatePreRoundWidgets()
        {
            // Cancelling first stops pending creations, so a widget still loading is not added
            // after this removal pass; ?. skips the call when no activation is running.
            _createPreRoundWidgetControllersTokenSource?.Cancel();
            
            // All three widget fields are cleared whichever widget type was active, since the
            // widget type chooses which of them is set.
            this.RemoveIfNotNull(_preRoundSideWidgetController);
            _preRoundSideWidgetController = null;
            
            this.RemoveIfNotNull(_preRoundProgressWidgetController);
            _preRoundProgressWidgetController = null;
            
            this.RemoveIfNotNull(_preRoundBffWidgetController);
            _preRoundBffWidgetController = null;
        }
    }
}
