/*
 * Hooks the gems-cards feature into a bingo room's lifecycle. On initialize it adds an auto-launch
 * step to the room start flow and registers two priority slots. On load it loads the module's
 * assets. On start it subscribes to round events, which swap the pre-round widgets for the round
 * bar while a user round runs and bring them back when the round summary starts. The child
 * controller fields double as visibility flags: a null field means that piece is not shown. Both
 * auto-launch paths check the auto-launch config, reset it, and then run the start-minigame
 * command.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Common.PriorityItemsService;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.ProgressBar;
using BB.Bingo.RoomModules.GemsCards.BuyCardsScreen.RackIndicatorBadge;
using BB.Bingo.RoomModules.GemsCards.Common;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.PriorityService;
using BB.Bingo.Room.Common.PriorityService.PrioritySets;
using BB.Bingo.Room.Modules.Common;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;

namespace BB.Bingo.RoomModules.GemsCards
{
    /// <summary>
    /// Generic over the round bar and start-button controller types. This class only creates and
    /// removes them through _createControllerCommand, so the concrete types are decided by whoever
    /// constructs it.
    /// </summary>
    internal class GemsCardsModuleController<TRoundBarController, TStartButtonController> : ModuleControllerBase 
        where TRoundBarController : ControllerBase
        where TStartButtonController : ControllerBase
    {
        private readonly IBingoRoomPriorityService _bingoRoomPriorityService;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IBingoRoomLayoutView _roomLayoutView;
        private readonly IStartGemsMinigameCommand _startMinigameCommand;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly ILoader _moduleAssetsLoader;
        private readonly IPreGameRackEventWidgetWrapPresenter _preGameRackEventWidgetWrapPresenter;

        private TRoundBarController _barController;
        private TStartButtonController _startMiniGameController;

        private GemsCardsBadgeController _badgeController;
        private GemsCardsBuyCardIndicatorController _buyCardIndicatorController;

        private ObservablePriorityItem<RoundBadgePriority> _barPriorityItem;
        private ObservablePriorityItem<SelectBundlesRackRightTopBadgePriority> _startButtonPriorityItem;

        public GemsCardsModuleController(IBingoRoomPriorityService bingoRoomPriorityService,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            ICreateControllerCommand createControllerCommand,
            IGemsCardsInfoProvider gemsCardsInfoProvider,
            IGemsCardsPathResolver gemsCardsPathResolver,
            BingoEventAggregator eventAggregator,
            IBingoRoomLayoutView roomLayoutView,
            IStartGemsMinigameCommand startMinigameCommand,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            IPreGameRackEventWidgetWrapPresenter preGameRackEventWidgetWrapPresenter)
        {
            _bingoRoomPriorityService = bingoRoomPriorityService;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _createControllerCommand = createControllerCommand;
            _eventAggregator = eventAggregator;
            _roomLayoutView = roomLayoutView;
            _startMinigameCommand = startMinigameCommand;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _preGameRackEventWidgetWrapPresenter = preGameRackEventWidgetWrapPresenter;
            
            // The assets loader is built once here, keyed by the module id and the path resolver's
            // bundles container, and is used only by OnLoadAsync.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(gemsCardsInfoProvider.Id)
                .WithBundlesContainer(gemsCardsPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        /// <summary>
        /// These flags only read the fields, so every Deactivate method must null its field after
        /// removal or the flag would stay true.
        /// </summary>
        private bool IsBuyCardIndicatorActive => _buyCardIndicatorController != null;
        private bool IsBadgeActive => _badgeController != null;
        private bool IsBarControllerActive => _barController != null;

        protected override void OnInitialize()
        {
            // Auto-launch on room join runs as a void step of the room start flow at the
            // ShowGemsCardsMinigame priority, not from an event. The string names the step.
            _bingoRoomFlowBuilder.RoomStartFlowBuilder
                .WithVoid(TryStartMinigame, 
                    RoomShowFlowStepPriority.ShowGemsCardsMinigame, "GemsCardsMiniGame");
            
            // Both items are unregistered in OnDispose. ActivateRoundBar and
            // AddStartMiniGameButton check IsTopPriority on them before creating anything, so a
            // higher-priority item in the same slot keeps the gems widget hidden.
            _barPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor(
                    "RoundBadge",
                    RoundBadgePriority.Gems, 
                    true);   
            
            _startButtonPriorityItem = _bingoRoomPriorityService
                .RegisterItemFor(
                    "PurchaseBundlesRackRightTop",
                    SelectBundlesRackRightTopBadgePriority.GemsCard, 
                    true);
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            
            // A token cancelled during the base load skips the asset load and returns normally,
            // without throwing.
            if (token.IsCancellationRequested)
            {
                return;
            }
            
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // Each handler added here is removed in OnStop with the same method group. Delegate
            // equality compares target and method, so the removal matches even though a new
            // delegate is created.
            _eventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBought);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
            _eventAggregator.Room.EndRoundFlowCompleted.Subscribe(OnRoundSummaryCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBought);
            _eventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
            _eventAggregator.Room.EndRoundFlowCompleted.Unsubscribe(OnRoundSummaryCompleted);
        }

        protected override void OnDispose()
        {
            _bingoRoomPriorityService.UnregisterItem(_barPriorityItem);
            _bingoRoomPriorityService.UnregisterItem(_startButtonPriorityItem);

            // Each child is removed only if its field is set, and the Deactivate method then nulls
            // the field.
            if (IsBuyCardIndicatorActive)
            {
                DeactivateBuyCardIndicator();
            }

            if (IsBadgeActive)
            {
                DeactivateBadge();
            }

            if (IsBarControllerActive)
            {
                DeactivateRoundBar();
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Room-basis activation shows all the pre-round widgets and returns true, so the
                // event is not passed on to the base handler.
                case RoomBasisWasActivated _:

                    AddStartMiniGameButton();
                    ActivateBadge();
                    ActivateBuyCardIndicator();

                    return true;
            }
            return base.HandleEvent(e);
        }

        /// <summary>
        /// A user round is starting: hide the pre-round badge and indicator, then show the round
        /// bar if its slot wins.
        /// </summary>
        private void OnUserRoundStarting()
        {
            DeactivateBadge();
            DeactivateBuyCardIndicator();
            ActivateRoundBar();
        }

        /// <summary>
        /// The round summary has started, which reverses OnUserRoundStarting. The start button is
        /// offered again because OnCardsBought removed it.
        /// </summary>
        private void OnRoundCompleted()
        {
            DeactivateRoundBar();
            ActivateBadge();
            ActivateBuyCardIndicator();
            AddStartMiniGameButton();
        }

        /// <summary>
        /// Runs inside the room start flow. Launches only when the auto-launch config is available
        /// and EnableOnRoomJoined is set. It uses the flow's responsible controller as the parent
        /// and the flow's token.
        /// </summary>
        private void TryStartMinigame(BingoRoomFlowContext context, CancellationToken token)
        {
            if (_featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.IsAvailable
                && _featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.Config.EnableOnRoomJoined)
            {
                StartMiniGameByFeature(context.ResponsibleController,
                    _featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.Feature, token);
            }
        }

        /// <summary>
        /// Same gate as TryStartMinigame but uses EnableOnRoundSummary. The minigame is parented to
        /// this controller and bound to StopToken.
        /// </summary>
        private void OnRoundSummaryCompleted()
        {
            if (_featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.IsAvailable
                && _featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.Config.EnableOnRoundSummary)
            {
                StartMiniGameByFeature(this, _featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.Feature, StopToken);
            }
        }

        private void ActivateBadge()
        {
            // Overwrites the field with a new child controller; the field is what IsBadgeActive
            // and DeactivateBadge work from.
            _badgeController =
                _createControllerCommand.CreateAndAddController<GemsCardsBadgeController>(this);
        }

        private void ActivateBuyCardIndicator()
        {
            // The indicator goes into the placeholder over the card-selection rack of the
            // purchase-bundles view, passed as the last argument.
            var buyCardIndicatorPlaceholder = _roomLayoutView
                .GetPurchaseBundlesView()
                .GetOverCardSelectionRackPlaceholder();

            _buyCardIndicatorController =
                _createControllerCommand.CreateAndAddController<GemsCardsBuyCardIndicatorController>(this, null, null,
                    buyCardIndicatorPlaceholder);
        }

        private void DeactivateBadge()
        {
            this.RemoveIfNotNull(_badgeController);

            _badgeController = null;
        }

        private void DeactivateBuyCardIndicator()
        {
            this.RemoveIfNotNull(_buyCardIndicatorController);

            _buyCardIndicatorController = null;
        }

        private void ActivateRoundBar()
        {
            // When another item holds the RoundBadge slot, no bar is created and _barController
            // stays null.
            if (_bingoRoomPriorityService.IsTopPriority(_barPriorityItem))
            {
                _barController =
                    _createControllerCommand.CreateAndAddController<TRoundBarController>(this);
            }
        }

        private void DeactivateRoundBar()
        {
            this.RemoveIfNotNull(_barController);

            // For a type constrained to a class, default is null, which clears
            // IsBarControllerActive.
            _barController = default;
        }

        /// <summary>
        /// Because this is async void, callers go on before the button exists. It awaits the
        /// presenter's initialization, then checks IsInitialized and IsControllerDead again,
        /// because this controller may have been torn down while waiting. The button is created
        /// with ViewContext inside the presenter's placeholder.
        /// </summary>
        private async void AddStartMiniGameButton()
        {
            if (_bingoRoomPriorityService.IsTopPriority(_startButtonPriorityItem))
            {
                await _preGameRackEventWidgetWrapPresenter.InitializeAsync(StopToken);
                
                if (!_preGameRackEventWidgetWrapPresenter.IsInitialized || IsControllerDead)
                {
                    return;
                }

                _startMiniGameController = _createControllerCommand.CreateAndAddController<TStartButtonController>(
                    this, null, ViewContext, _preGameRackEventWidgetWrapPresenter.Placeholder);
            }
        }

        private void RemoveStartMiniGameButton()
        {
            this.RemoveIfNotNull(_startMiniGameController);

            _startMiniGameController = default;

            // The presenter is disposed along with the button, so the next AddStartMiniGameButton
            // has to initialize it again through InitializeAsync.
            _preGameRackEventWidgetWrapPresenter.Dispose();
        }

        private void OnCardsBought(int cardsCount)
        {
            // Any purchase removes the start button, whatever the card count.
            RemoveStartMiniGameButton();
        }

        private void StartMiniGameByFeature(ControllerBase controller,
            BB.Features.FeaturedSystem.Features.Model.FeatureModel feature, CancellationToken token)
        {
            // The auto-launch config is reset before the command runs. The impression is passed as
            // the success action, so the command invokes it only after the minigame was created
            // without cancellation.
            _featuredSystemGameConfigs.GemsCardsAutoLaunchConfig.Config.Reset();

            _startMinigameCommand.Execute(controller, () => { _featureWorkflowProcessor.ProcessImpressionAsync(feature.ImpressionModel, token); });
        }
    }
}
