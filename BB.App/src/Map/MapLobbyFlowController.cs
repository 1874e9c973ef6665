/*
 * Runs the ordered series of lobby steps that follow entering the Bingo map, such as login
 * rewards, refunds, unlock animations, tutorials, milestones, level up, achievements, deep links
 * and piggy, as one flow. OnInitialize builds the tutorial canvases and gift tutorial controller
 * and feeds the game result into a LobbyGameResultAggregator. OnStart waits for the Lobby game
 * state and then builds and runs the flow, whose steps are private methods registered with a
 * MapLobbyFlowStepPriority. Several steps also subscribe to producer events so that later rewards,
 * refunds, deep links and chef requests are handled after the flow. OnStop removes those
 * subscriptions and the canvases. _lobbyFlowCompletion is completed when the flow finishes, and
 * some event handlers wait on it.
 */
#region Usings

using System;
using System.Linq;
using System.Threading.Tasks;
using BB.App.FeaturedSystemObserver;
using BB.App.Games;
using BB.App.Map.FlowBuilder;
using BB.App.Map.Lobby;
using BB.App.Map.Models;
using BB.App.Tutorial.BingoMap.Ftue;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.Features.Bsn;
using BB.Features.Chef.External;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.CityDisconnect;
using BB.Features.CityTickets;
using BB.Features.DeepLinks.Common;
using BB.Features.EditProfile.FirstTimeUserExperience;
using BB.Features.Events;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.ItemLockers;
using BB.Features.LevelUp;
using BB.Features.LoginRewards.Common;
using BB.Features.MapMilestones;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Models.Rewards;
using BB.Features.Piggy.Common;
using BB.Features.Piggy.Common.Data;
using BB.Features.ProcessAchievements;
using BB.Features.ProcessMilestone;
using BB.Features.Quests;
using BB.Features.PlayerTournament.Commands;
using BB.Features.Refund;
using BB.Features.RewardsRecovery;
using BB.Features.Rewards;
using BB.Features.Security;
using BB.Features.Settings;
using BB.Features.Tutorial;
using BB.Features.VideoAds.Rewarding;
using BB.Features.VideoAds.Rewarding.Commands;
using BB.Flows;
using BB.UI.Snapshots;
using Core;
using Core.Utils;
using Core.Events;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Tasks;
using Unit = Monosyne.Unit;
using GameState = BB.Features.GameStates.GameState;

#endregion

namespace BB.App.Map
{
    #region MapLobbyFlowController

    /// <summary>
    /// Involved in all operations related to the Bingo game lobby loading up to the first prompt (milestones, level up, dribble, etc.).
    /// </summary>
    public class MapLobbyFlowController : ControllerBase
    {
        /// <summary>
        /// Shared logger for the class, used for the recovery reward debug traces.
        /// </summary>
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(MapLobbyFlowController));

        #region Parameters

        /// <summary>
        /// Input from the caller. Several steps match ReturnToMapResult by type (GameResultBase,
        /// GameRedirectResult, GameCompleteWithEventResult), so which steps do any work depends on
        /// the kind of result given here.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// Parent node that receives the controller's own lower tutorial container in OnStart;
            /// the container is removed again in OnStop.
            /// </summary>
            public ContainerNode LowerTutorialCanvas;
            public ContainerNode UpperTutorialCanvas;
            public bool IsBackToLobby;
            /// <summary>
            /// Result of the screen the player came back from. OnInitialize, ProcessNavigationAsync
            /// and ProcessGameCompleteWithEvent each read it only when it is of their expected
            /// subtype, so null just turns those steps into no-ops.
            /// </summary>
            public ReturnToMapResultBase ReturnToMapResult;
            /// <summary>
            /// Disconnect context. When set, OnInitialize adds it to the aggregator together with
            /// the game's city id, and ProcessPreAnimationRewardsAsync reads its
            /// UnlockAnimationRewards; when null, the reward ids passed on are null.
            /// </summary>
            public RoomDisconnectedContext Context;
            public bool ShouldRedirectToRoom;
            public bool ShouldAutoLoadCity;
            /// <summary>
            /// Tutorial adds the first milestone tutorial step to the flow and is the only map type
            /// on which TryOpenDailyBonusAsync proceeds.
            /// </summary>
            public MapType MapType;
            /// <summary>
            /// Passed unchanged into the gift tutorial controller's parameters in
            /// InitializeTutorial.
            /// </summary>
            public Task<AbstractButtonNode> GetGiftCenterButtonTask;
        }

        #endregion

        #region Fields

        private readonly Parameters _parameters;
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IControllerFactory _controllerFactory;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        private readonly BB.Features.Communication.GameSession _gameSession;
        private readonly TransientSessionSettings _transientSessionSettings;
        private readonly IDeepLinksHandler _deepLinksHandler;
        private readonly IHandleCityTicketRewardsCommand _handleCityTicketRewardsCommand;
        private readonly ICheckAppAccessCommand _checkAppAccessCommand;
        private readonly ILevelUpService _levelUpService;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IProcessMilestoneCommand _processMilestoneCommand;
        private readonly IProcessAchievementsCommand _processAchievementsCommand;
        private readonly IProcessPlayerTournamentCommand _processPlayerTournamentCommand;
        /// <summary>
        /// Maps a city id to its facade; ShowCityTicketPopupsAsync calls it once per unlocked city
        /// to read the city type.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        /// <summary>
        /// Collects lobby results built in OnInitialize; ShowCityTicketPopupsAsync later reads the
        /// unlocked cities from it.
        /// </summary>
        private readonly LobbyGameResultAggregator _gameResultAggregator;
        private readonly IMapAnimationExecutor _mapAnimationExecutor;
        private readonly IRefundManager _refundManager;
        private readonly IRefundEventProducer _refundEventProducer;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
        private readonly ITriggerPiggyCommand _triggerPiggyCommand;
        private readonly IPiggyService _piggyService;
        private readonly IGameStateManager _gameStateManager;
        private readonly ISnapshotManager _snapshotManager;
        private readonly IDispatchMapMilestoneCompletedObjectiveCommand _dispatchCompletedObjectivesCommand;
        private readonly IChefEventProducer _chefEventProducer;
        private readonly IChefLobbyProcessor _chefLobbyProcessor;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly ISetInitialProfileFlowCommand _setInitialProfileFlowCommand;
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IRewardRecoveryEventProducer _rewardRecoveryEventProducer;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueMapLobbyFlowService _ftueMapLobbyFlowService;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly ILoginRewardsEventProducer _loginRewardsEventProducer;
        private readonly IHandleLoginRewardsCommand _handleLoginRewardsCommand;
        private readonly QuestsEventAggregator _questsEventAggregator;
        /// <summary>
        /// Completed with Unit.Nothing once the whole lobby flow has run. OnRefundReceived and
        /// OnRecoveryRewardReceived await it, so events that arrive during the flow are handled
        /// only after it ends.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _lobbyFlowCompletion;
        private readonly IVideoAdsRewardingRecoveryEventDispatcher _videoAdsRewardingRecoveryEventDispatcher;
        private readonly IVideoAdsProcessHistoricalMessagesCommand _videoAdsProcessHistoricalMessagesCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IGradualUnlockItemLocker[] _gradualUnlockItemLockers;
        private readonly IGradualUnlockFacade _gradualUnlockFacade;
        private readonly IMapLobbyFlowBuilder _mapLobbyFlowBuilder;

        /// <summary>
        /// Container created in OnInitialize and parented under Parameters.LowerTutorialCanvas in
        /// OnStart.
        /// </summary>
        private ContainerNode _tutorialLowerCanvas;
        /// <summary>
        /// Container that the tutorial view context and every FTUE tutorial call draw into; it is
        /// created in OnInitialize and parented under Parameters.UpperTutorialCanvas in OnStart.
        /// </summary>
        private ContainerNode _tutorialUpperCanvas;
        /// <summary>
        /// View context bound to the upper tutorial container. It is handed to the gift tutorial
        /// controller and to the FTUE map and powerup widget tutorials.
        /// </summary>
        private IViewContext _tutorialViewContext;
        /// <summary>
        /// Gift tutorial controller, built in OnInitialize and only added and started when its flow
        /// step runs. OnDispose disposes it, so it relies on OnInitialize having run first.
        /// </summary>
        private NewFriendsCenterMapGiftTutorialControllerBase _mapGiftTutorialController;
        /// <summary>
        /// True only when the FTUE map tutorial step reported a completed tutorial.
        /// TryOpenDailyBonusAsync reads it, so it is still false if that step has not run yet.
        /// </summary>
        private bool _hasFtueMapTutorialShown;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the injected services. It also creates the result aggregator and the flow
        /// completion source, so each controller instance has its own.
        /// </summary>
        public MapLobbyFlowController(Parameters parameters,
            ViewContextFactory viewContextFactory,
            IControllerFactory controllerFactory,
            IFeatureSystemObserver featureSystemObserver,
            BB.Features.Communication.GameSession gameSession,
            TransientSessionSettings transientSessionSettings,
            IDeepLinksHandler deepLinksHandler,
            IHandleCityTicketRewardsCommand handleCityTicketRewardsCommand,
            ICheckAppAccessCommand checkAppAccessCommand,
            ILevelUpService levelUpService,
            IRewardsHandler rewardsHandler,
            IProcessMilestoneCommand processMilestoneCommand,
            IProcessAchievementsCommand processAchievementsCommand,
            IProcessPlayerTournamentCommand processPlayerTournamentCommand,
            Func<int, ICityFacade> cityFacadeFactory,
            IMapAnimationExecutor mapAnimationExecutor,
            IRefundManager refundManager,
            IRefundEventProducer refundEventProducer,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IFeatureWorkflowProcessor featureWorkflowProcessor,
            IOpenMetaChallengeCommand openMetaChallengeCommand,
            ITriggerPiggyCommand triggerPiggyCommand,
            IPiggyService piggyService,
            IGameStateManager gameStateManager,
            ISnapshotManager snapshotManager,
            IDispatchMapMilestoneCompletedObjectiveCommand dispatchCompletedObjectivesCommand,
            IChefEventProducer chefEventProducer,
            IChefLobbyProcessor chefLobbyProcessor,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            ISetInitialProfileFlowCommand setInitialProfileFlowCommand,
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            IRewardRecoveryEventProducer rewardRecoveryEventProducer,
            IOverlayFactory overlayFactory,
            IFtueMapLobbyFlowService ftueMapLobbyFlowService,
            IVideoAdsRewardingRecoveryEventDispatcher videoAdsRewardingRecoveryEventDispatcher,
            IVideoAdsProcessHistoricalMessagesCommand videoAdsProcessHistoricalMessagesCommand,
            AuthenticatedSession authenticatedSession,
            ILoginRewardsEventProducer loginRewardsEventProducer,
            IHandleLoginRewardsCommand handleLoginRewardsCommand,
            QuestsEventAggregator questsEventAggregator,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IGradualUnlockItemLocker[] gradualUnlockItemLockers,
            IGradualUnlockFacade gradualUnlockFacade,
            IMapLobbyFlowBuilder mapLobbyFlowBuilder)
        {
            _parameters = parameters;
            _viewContextFactory = viewContextFactory;
            _controllerFactory = controllerFactory;
            _featureSystemObserver = featureSystemObserver;
            _gameSession = gameSession;
            _transientSessionSettings = transientSessionSettings;
            _deepLinksHandler = deepLinksHandler;
            _handleCityTicketRewardsCommand = handleCityTicketRewardsCommand;
            _checkAppAccessCommand = checkAppAccessCommand;
            _levelUpService = levelUpService;
            _rewardsHandler = rewardsHandler;
            _processMilestoneCommand = processMilestoneCommand;
            _processAchievementsCommand = processAchievementsCommand;
            _cityFacadeFactory = cityFacadeFactory;
            _mapAnimationExecutor = mapAnimationExecutor;
            _refundManager = refundManager;
            _refundEventProducer = refundEventProducer;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _featureWorkflowProcessor = featureWorkflowProcessor;
            _openMetaChallengeCommand = openMetaChallengeCommand;
            _triggerPiggyCommand = triggerPiggyCommand;
            _piggyService = piggyService;
            _gameStateManager = gameStateManager;
            _snapshotManager = snapshotManager;
            _processPlayerTournamentCommand = processPlayerTournamentCommand;
            _dispatchCompletedObjectivesCommand = dispatchCompletedObjectivesCommand;
            _chefEventProducer = chefEventProducer;
            _chefLobbyProcessor = chefLobbyProcessor;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            _setInitialProfileFlowCommand = setInitialProfileFlowCommand;
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _rewardRecoveryEventProducer = rewardRecoveryEventProducer;
            _overlayFactory = overlayFactory;
            _ftueMapLobbyFlowService = ftueMapLobbyFlowService;
            _videoAdsRewardingRecoveryEventDispatcher = videoAdsRewardingRecoveryEventDispatcher;
            _videoAdsProcessHistoricalMessagesCommand = videoAdsProcessHistoricalMessagesCommand;
            _authenticatedSession = authenticatedSession;
            _loginRewardsEventProducer = loginRewardsEventProducer;
            _handleLoginRewardsCommand = handleLoginRewardsCommand;
            _questsEventAggregator = questsEventAggregator;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _gradualUnlockItemLockers = gradualUnlockItemLockers;
            _gradualUnlockFacade = gradualUnlockFacade;
            _mapLobbyFlowBuilder = mapLobbyFlowBuilder;

            // A fresh aggregator per controller; OnInitialize fills it from this visit's game
            // result only.
            _gameResultAggregator = new LobbyGameResultAggregator();
            // Completed only once, at the end of StartMapLobbyFlowAsync, since that method is
            // called only from OnStart.
            _lobbyFlowCompletion = new TaskCompletionSource<Unit>();
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Prepares the tutorial canvases and the gift tutorial controller before start. It also
        /// turns a returning bingo game result into aggregator entries so that later steps, such as
        /// city ticket popups, can see which cities were unlocked.
        /// </summary>
        protected override void OnInitialize()
        {
            _tutorialLowerCanvas = new ContainerNode(Canvas.Game, 0) { Id = "tutorial_lower_canvas" };
            _tutorialUpperCanvas = new ContainerNode(Canvas.Game, 0) { Id = "tutorial_upper_canvas" };
            // The view context must exist before InitializeTutorial, which attaches the gift
            // tutorial controller to it.
            _tutorialViewContext = _viewContextFactory(_tutorialUpperCanvas, "TutorialUpper");
            InitializeTutorial();

            // Only a GameResultBase whose GameInfo is a BingoGameInfo contributes. Other return
            // results, or none, leave the aggregator empty, and ShowCityTicketPopupsAsync then
            // receives no city ids.
            if (_parameters.ReturnToMapResult is GameResultBase gameResult)
            {
                if (gameResult.GameInfo is BB.App.Games.BingoGameInfo info)
                {
                    if (info.BingoRoomInfo != null)
                    {
                        // The rewards entry is added only when BingoRoomInfo is set, even though
                        // the model is built from BingoRewardsInfo.
                        _gameResultAggregator.Add(LobbyGameResultModelConverter.ToLobbyResultModel(info.BingoRewardsInfo));
                    }

                    if (_parameters.Context != null)
                    {
                        // A disconnect context is added as a separate entry tied to the game's
                        // CityId, independent of the room info check above.
                        _gameResultAggregator.Add(LobbyGameResultModelConverter.ToLobbyResultModel(_parameters.Context, info.CityId));
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the tutorial containers, listens for video ad recovery requests, then waits
        /// until the game state manager accepts Lobby before running the flow. Being async void,
        /// any exception from the flow is not returned to the caller of OnStart.
        /// </summary>
        protected override async void OnStart()
        {
            _parameters.LowerTutorialCanvas.AddChild(_tutorialLowerCanvas);
            _parameters.UpperTutorialCanvas.AddChild(_tutorialUpperCanvas);
            _videoAdsRewardingRecoveryEventDispatcher.HistoricalMessagesProcessingRequired += OnVideoAdsHistoricalMessagesProcessingRequired;
            // The wait can outlast the controller, since StopToken is passed in, so
            // IsControllerAlive is checked before starting the flow.
            await _gameStateManager.WaitAndSetCurrentStateAsync(GameState.Lobby, StopToken);
            if (IsControllerAlive)
            {
                await StartMapLobbyFlowAsync();
            }
        }

        /// <summary>
        /// Undoes what OnStart and the flow steps attached. Removing a handler that was never added
        /// is a no-op in C#, so this is valid even if the flow stopped before some subscribing
        /// steps ran.
        /// </summary>
        protected override void OnStop()
        {
            // Snapshots are switched back on on stop, just as in StartMapNfcGiftTutorialAsync.
            _snapshotManager.IsEnabled = true;
            // DisposeIfHasNoOwner lets the container be released here. OnDispose disposes both
            // containers again as well.
            _parameters.LowerTutorialCanvas.RemoveChild(_tutorialLowerCanvas, ComponentRemoveMode.DisposeIfHasNoOwner);
            _parameters.UpperTutorialCanvas.RemoveChild(_tutorialUpperCanvas, ComponentRemoveMode.DisposeIfHasNoOwner);
            _deepLinksHandler.DeepLinkReceived -= OnDeepLinkReceived;
            _refundEventProducer.RefundReceived -= OnRefundReceived;
            _chefEventProducer.LobbyProcessingRequested -= OnLobbyProcessingRequested;
            _rewardRecoveryEventProducer.RecoveryRewardsReceived -= OnRecoveryRewardReceived;
            _loginRewardsEventProducer.LoginRewardsReceived -= OnLoginRewardsReceived;
            _videoAdsRewardingRecoveryEventDispatcher.HistoricalMessagesProcessingRequired -= OnVideoAdsHistoricalMessagesProcessingRequired;
        }

        protected override void OnDispose()
        {
            _mapGiftTutorialController.Dispose();
            _tutorialLowerCanvas.Dispose();
            _tutorialUpperCanvas.Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the gift tutorial controller with the gift center button task and the tutorial
        /// view context. It is not started here; StartMapNfcGiftTutorialAsync adds and starts it
        /// during the flow.
        /// </summary>
        private void InitializeTutorial()
        {
            var parameters = new NewFriendsCenterMapGiftTutorialControllerBase.Parameters
            {
                GetGiftCenterButtonTask = _parameters.GetGiftCenterButtonTask
            };
            _mapGiftTutorialController = _controllerFactory.CreateEx<NewFriendsCenterMapGiftTutorialControllerBase, NewFriendsCenterMapGiftTutorialControllerBase.Parameters>(parameters)
                .WithContext(_tutorialViewContext)
                .Build();
        }

        /// <summary>
        /// Handler for the video ads dispatcher event subscribed in OnStart. It runs the historical
        /// message command with this controller's view context and stop token.
        /// </summary>
        private void OnVideoAdsHistoricalMessagesProcessingRequired()
        {
            _videoAdsProcessHistoricalMessagesCommand.Process(ViewContext, StopToken);
        }

        /// <summary>
        /// Registers every lobby step with the flow builder, each paired with its
        /// MapLobbyFlowStepPriority, then runs the built flow with a MapLobbyFlowContext around
        /// this controller. The lambdas ignore both builder arguments and call the private step
        /// methods. WithVoid is used for the three synchronous steps.
        /// </summary>
        private async Task StartMapLobbyFlowAsync()
        {
            var flowBuilder = _mapLobbyFlowBuilder.MapFlowBuilder
                .WithTask((_, _) => ProcessLoginRewardsAsync(), MapLobbyFlowStepPriority.ProcessLoginRewards)
                .WithTask((_, _) => ProcessPreAnimationRewardsAsync(), MapLobbyFlowStepPriority.ProcessPreAnimationRewards)
                .WithTask((_, _) => ProcessRefundsAsync(), MapLobbyFlowStepPriority.ProcessRefunds)
                .WithTask((_, _) => PlayCityUnlockedAnimationAsync(), MapLobbyFlowStepPriority.PlayCityUnlockedAnimation)
                .WithTask((_, _) => HandleGradualUnlockAsync(), MapLobbyFlowStepPriority.HandleGradualUnlock)
                .WithTask((_, _) => TryStartFtueMapTutorialAsync(), MapLobbyFlowStepPriority.TryStartFtueMapTutorial)
                .WithTask((_, _) => ProcessNavigationAsync(), MapLobbyFlowStepPriority.ProcessNavigation)
                .WithTask((_, _) => ProcessPlayerTournamentsAsync(), MapLobbyFlowStepPriority.ProcessPlayerTournaments)
                .WithTask((_, _) => TryOpenDailyBonusAsync(), MapLobbyFlowStepPriority.TryOpenDailyBonus)
                .WithTask((_, _) => StartMapNfcGiftTutorialAsync(), MapLobbyFlowStepPriority.StartMapNfcGiftTutorial)
                .WithTask((_, _) => ProcessNewFriendsCenterFeatureAsync(), MapLobbyFlowStepPriority.ProcessNewFriendsCenterFeature)
                .WithTask((_, _) => UpdateGameStateAsync(), MapLobbyFlowStepPriority.UpdateGameState)
                .WithTask((_, _) => LoginAndSetProfileFlowAsync(), MapLobbyFlowStepPriority.LoginAndSetProfileFlow)
                .WithTask((_, _) => TryStartFtueMapPowerupWidgetTutorialAsync(), MapLobbyFlowStepPriority.TryStartFtueMapPowerupWidgetTutorial)
                .WithTask((_, _) => ShowCityTicketPopupsAsync(), MapLobbyFlowStepPriority.ShowCityTicketPopups)
                .WithTask((_, _) => ProcessDeepLinksAsync(), MapLobbyFlowStepPriority.ProcessDeepLinks)
                .WithTask((_, _) => CheckAppAccessAsync(), MapLobbyFlowStepPriority.CheckAppAccess)
                .WithTask((_, _) => ProcessMilestoneAsync(), MapLobbyFlowStepPriority.ProcessMilestone)
                .WithTask((_, _) => CheckLevelUpAsync(), MapLobbyFlowStepPriority.CheckLevelUp)
                .WithTask((_, _) => ProcessAchievementsAsync(), MapLobbyFlowStepPriority.ProcessAchievements)
                .WithTask((_, _) => LaunchMetaChallengeAsync(), MapLobbyFlowStepPriority.LaunchMetaChallenge)
                .WithTask((_, _) => ProcessChefEventAsync(), MapLobbyFlowStepPriority.ProcessChefEvent)
                .WithTask((_, _) => ProcessRecoveryRewardsAsync(), MapLobbyFlowStepPriority.ProcessRecoveryRewards)
                .WithTask((_, _) => TriggerPiggyAsync(), MapLobbyFlowStepPriority.TriggerPiggy)
                .WithVoid((_, _) => ProcessGameCompleteWithEvent(), MapLobbyFlowStepPriority.ProcessGameCompleteWithEvent)
                .WithVoid((_, _) => TryShowFirstTimeBoostExpired(), MapLobbyFlowStepPriority.TryShowFirstTimeBoostExpired)
                .WithVoid((_, _) => ShowQuestsIconBadge(), MapLobbyFlowStepPriority.ShowQuestsIconBadge);

            // The first milestone tutorial step is added only on the tutorial map; other map types
            // never register it.
            if (_parameters.MapType == MapType.Tutorial)
            {
                flowBuilder.WithTask((_, _) => TryStartMapFirstMilestoneTutorialAsync(),
                    MapLobbyFlowStepPriority.TryStartMapFirstMilestoneTutorial);
            }

            // Only after the whole flow has run is _lobbyFlowCompletion completed. Handlers
            // waiting on it then go on with their deferred work.
            await flowBuilder
                .Build("Start map lobby flow", new MapLobbyFlowContext(this), StopToken)
                .RunAsync();
            _lobbyFlowCompletion.SetResult(Unit.Nothing);
        }
        
        /// <summary>
        /// Triggers the New Friends Center feature behind an invisible overlay. The overlay is
        /// disposed by the using block when the trigger completes or throws.
        /// </summary>
        private async Task ProcessNewFriendsCenterFeatureAsync()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NewFriendsCenterFeature, this);
            }
        }

        /// <summary>
        /// When the player returned with an event attached to the game completion, that event is
        /// dispatched again as a bubbling event from this controller. Any other result does
        /// nothing.
        /// </summary>
        private void ProcessGameCompleteWithEvent()
        {
            if (_parameters.ReturnToMapResult is GameCompleteWithEventResult gameCompleteWithEventResult)
            {
                DispatchBubblingEvent(gameCompleteWithEventResult.Event);
            }
        }

        /// <summary>
        /// Delegates the player tournament processing to its command with this controller as host.
        /// </summary>
        private Task ProcessPlayerTournamentsAsync()
        {
            return _processPlayerTournamentCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Collects the ids of the rewards tied to the unlock animation from the disconnect context
        /// and passes them to the rewards handler with the city unlock settings. With no context,
        /// the id array is null.
        /// </summary>
        private Task ProcessPreAnimationRewardsAsync()
        {
            var rewardIds = _parameters.Context?
                .UnlockAnimationRewards
                .Select(m => m.Id)
                .ToArray();
            return _rewardsHandler.HandleAsync(this, rewardIds, RewardsHandlerSettings.LobbyCityUnlockRewardsHandlerSettigns);
        }

        /// <summary>
        /// Raises a ShowCityPostcardEvent for the redirect target city and waits on an AsyncEvent.
        /// This step does not finish until whoever handles the postcard event completes it.
        /// </summary>
        private async Task ProcessNavigationAsync()
        {
            // This is an exception from the way we handle gradual unlock stuff. For the moment, city unlock anim will always
            // happen first, so we should show the gradual unlock fly-in stuff afterward; what is here is basically
            // a check to see whether the city was unlocked in the last session. If it was, great. If not, then we need to
            // always check whether it's possible to show a postcard or not. 
            if (!_gradualUnlockFacade.HasAnyOpenedFromUnlockedPopup() && _parameters.ShouldRedirectToRoom
                    && _parameters.ReturnToMapResult is GameRedirectResult result)
            {
                // The AsyncEvent travels inside the dispatched event; waiting on it keeps later
                // flow steps behind the postcard.
                var asyncEvent = new AsyncEvent();
                DispatchBubblingEvent(new ShowCityPostcardEvent(result.TargetCityId, _parameters.ShouldAutoLoadCity, asyncEvent));
                await asyncEvent.WaitForResultAsync();
            }
        }

        /// <summary>
        /// Records the city unlocked animation with the FTUE service before running the map
        /// animations, so the instrumentation happens even if the animation call fails.
        /// </summary>
        private Task PlayCityUnlockedAnimationAsync()
        {
            _ftueMapLobbyFlowService.TryInstrumentCityUnlockedAnimation();
            return _mapAnimationExecutor.ExecuteAsync(this);
        }

        /// <summary>
        /// Subscribes for later refunds first, then claims any pending credit refunds now. A refund
        /// raised while the flow is still running is claimed in OnRefundReceived, but only after
        /// the flow ends.
        /// </summary>
        private Task ProcessRefundsAsync()
        {
            _refundEventProducer.RefundReceived += OnRefundReceived;
            return _refundManager.ClaimCreditsRefundAsync(this);
        }

        /// <summary>
        /// Re-enables snapshots, adds the gift tutorial controller as a child and starts it.
        /// Returning its Result task makes the flow wait until that tutorial finishes.
        /// </summary>
        private Task StartMapNfcGiftTutorialAsync()
        {
            _snapshotManager.IsEnabled = true;
            AddController(_mapGiftTutorialController);
            _mapGiftTutorialController.Start();
            return _mapGiftTutorialController.Result;
        }

        /// <summary>
        /// Sets the feature system's game state handling and shows map milestone popups, in an
        /// order that depends on the return type. For example, a normal entry sets Normal handling
        /// and then shows popups, while a back-to-lobby entry shows popups first and sets
        /// BackToLobby afterwards.
        /// </summary>
        private async Task UpdateGameStateAsync()
        {
            GameState pendingGameState = _parameters.IsBackToLobby ? GameState.BackToLobby : GameState.Normal;
            if (pendingGameState == GameState.Normal)
            {
                await _featureSystemObserver.SetHandlingForGameStateAsync(pendingGameState, this);
                await ShowMapMilestonePopupsAsync();
            }
            else
            {
                await ShowMapMilestonePopupsAsync();
                await _featureSystemObserver.SetHandlingForGameStateAsync(pendingGameState, this);
            }
        }

        /// <summary>
        /// Offers login, or the initial profile flow, at most once per session, and only where the
        /// authenticated session supports login suggestions. It does so behind a spinner overlay.
        /// </summary>
        private async Task LoginAndSetProfileFlowAsync()
        {
            if (!_authenticatedSession.SupportsLoginSuggestion || _transientSessionSettings.IsLoginSuggestionShown)
            {
                return;
            }
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // The first time user experience path returns without setting
                // IsLoginSuggestionShown, so the check above does not stop it from being offered
                // again.
                if (_bingoSocialNetworkSettings.IsFirstTimeUserExperienceFlowAvailable)
                {
                    await _setInitialProfileFlowCommand.ExecuteAsync(this, StopToken);
                    return;
                }
                
                // The suggestion is marked as shown only when the command reports success; a false
                // result lets a later lobby visit try again.
                if (await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                        this,
                        PredefinedTriggeringParams.LoginSuggestion,
                        LoginSource.Lobby))
                {
                    _transientSessionSettings.IsLoginSuggestionShown = true;
                }
            }
        }

        /// <summary>
        /// Orders the unlocked cities so bonus cities come first, then hands them to the city
        /// ticket rewards command. OrderByDescending on a bool puts true first and keeps ties in
        /// their original order. For example, unlocked cities 3 and 7 where only 7 is a bonus city
        /// become 7, 3.
        /// </summary>
        private Task ShowCityTicketPopupsAsync()
        {
            var sortedCityIds = _gameResultAggregator.GetUnlockedCities()
                .OrderByDescending(t => _cityFacadeFactory(t).City.Type == CityType.Bonus);

            return _handleCityTicketRewardsCommand.ExecuteAsync(this, sortedCityIds);
        }

        /// <summary>
        /// Used from UpdateGameStateAsync, before or after the game state handling is set depending
        /// on the entry type.
        /// </summary>
        private Task ShowMapMilestonePopupsAsync()
        {
            return _dispatchCompletedObjectivesCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Subscribes so links arriving later are processed too, then processes the links already
        /// pending.
        /// </summary>
        private Task ProcessDeepLinksAsync()
        {
            _deepLinksHandler.DeepLinkReceived += OnDeepLinkReceived;
            return _deepLinksHandler.ProcessLinksAsync(this);
        }

        private Task CheckAppAccessAsync()
        {
            return _checkAppAccessCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Runs the milestone command only when the level up service reports an unhandled level
        /// change or the inventory already has enough experience to level up; otherwise this step
        /// completes at once.
        /// </summary>
        private Task ProcessMilestoneAsync()
        {
            if (_levelUpService.IsUnhandledLevelChangeOccured() ||
                _gameSession.UserInventory.IsEnoughExperienceToLevelUp)
            {
                return _processMilestoneCommand.ExecuteAsync(this);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Lets the rewards handler deal with any rewards tied to the LevelUp event.
        /// </summary>
        private Task CheckLevelUpAsync()
        {
            return _rewardsHandler.HandleAsync(this, RewardEvent.LevelUp);
        }

        private Task ProcessAchievementsAsync()
        {
            return _processAchievementsCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Opens the meta challenge automatically when its featured config is available and auto
        /// launch is active. The child view context is disposed when the method ends, whatever the
        /// outcome.
        /// </summary>
        private async Task LaunchMetaChallengeAsync()
        {
            GameConfigEntity<MCALConfig> config = _featuredSystemGameConfigs.MCALConfig;
            if (!config.IsAvailable)
            {
                return;
            }

            MCALConfig mcAlConfig = config.Config;
            FeatureModel feature = config.Feature;
            if (!mcAlConfig.IsAutoLaunchActive)
            {
                return;
            }

            using IViewContext childContext = ViewContext.CreateChild();
            bool opened = await _openMetaChallengeCommand.ExecuteAsync(
                this,
                mcAlConfig.MetaChallengeId,
                mcAlConfig.MetaChallengeType,
                OpenMetaChallengeSource.Autolaunch,
                childContext);
            // Only a successful open records the impression and clears IsAutoLaunchActive on this
            // config instance, so a later call reading the same instance returns early.
            if (opened)
            {
                _featureWorkflowProcessor.ProcessImpression(feature.ImpressionModel);
                mcAlConfig.IsAutoLaunchActive = false;
            }
        }

        /// <summary>
        /// Does nothing when the piggy config is disabled. Otherwise it waits for the piggy
        /// service's first update and triggers the lobby piggy only if that wait reports
        /// completion.
        /// </summary>
        private async Task TriggerPiggyAsync()
        {
            if (!_piggyService.IsConfigEnabled)
            {
                return;
            }

            var waitResult = await _piggyService.WaitForFirstUpdateAsync(StopToken);
            if (waitResult.IsCompleted)
            {
                await _triggerPiggyCommand.ExecuteAsync(this, PiggySource.Lobby, ViewContext);
            }
        }

        /// <summary>
        /// Reprocesses all pending links through the handler, not just the one received; the link
        /// string argument is not used.
        /// </summary>
        private async void OnDeepLinkReceived(string deepLink)
        {
            await _deepLinksHandler.ProcessLinksAsync(this);
        }

        /// <summary>
        /// Refunds that arrive during the flow are held until the flow completes, then claimed with
        /// the same call used by ProcessRefundsAsync.
        /// </summary>
        private async void OnRefundReceived()
        {
            await _lobbyFlowCompletion.Task.WithFastCancellationSafe(StopToken);
            await _refundManager.ClaimCreditsRefundAsync(this);
        }

        /// <summary>
        /// Chef lobby requests are processed at once, without waiting for the lobby flow to finish.
        /// </summary>
        private async void OnLobbyProcessingRequested()
        {
            await _chefLobbyProcessor.ProcessAsync(this);
        }

        /// <summary>
        /// Subscribes for later chef processing requests, then runs the chef lobby processor once
        /// as part of the flow.
        /// </summary>
        private Task ProcessChefEventAsync()
        {
            _chefEventProducer.LobbyProcessingRequested += OnLobbyProcessingRequested;
            return _chefLobbyProcessor.ProcessAsync(this);
        }

        /// <summary>
        /// Subscribes for later recovery rewards, then handles any that are already available.
        /// </summary>
        private Task ProcessRecoveryRewardsAsync()
        {
            _rewardRecoveryEventProducer.RecoveryRewardsReceived += OnRecoveryRewardReceived;
            return HandleRecoveryRewardsAsync();
        }

        /// <summary>
        /// A recovery reward received during the flow waits for the flow to end. The alive check
        /// then skips the handling if the controller was stopped in the meantime.
        /// </summary>
        private async void OnRecoveryRewardReceived()
        {
            Log.Debug("Recovery reward received: Waiting for complete lobby flow to handle");
            await _lobbyFlowCompletion.Task.WithFastCancellationSafe(StopToken);
            if (IsControllerAlive)
            {
                await HandleRecoveryRewardsAsync();
            }
        }

        private Task HandleRecoveryRewardsAsync()
        {
            Log.Debug("Handle recovery rewards");
            return _rewardsHandler.HandleAsync(this, RewardEvent.LobbyRecovered);
        }
        
        /// <summary>
        /// Proceeds only on the tutorial map, when not returning to the lobby, and when the FTUE
        /// map tutorial did not complete in this flow. In every other case it returns a completed
        /// task.
        /// </summary>
        private Task TryOpenDailyBonusAsync()
        {
            if (_hasFtueMapTutorialShown || _parameters.IsBackToLobby || _parameters.MapType != MapType.Tutorial)
            {
                return Task.CompletedTask;
            }
            return _ftueMapLobbyFlowService.TryOpenDailyBonusAsync(this);
        }

        /// <summary>
        /// Delegates the powerup widget tutorial to the FTUE service, drawing into the tutorial
        /// view context and upper container.
        /// </summary>
        private Task TryStartFtueMapPowerupWidgetTutorialAsync()
        {
            return _ftueMapLobbyFlowService.TryStartMapPowerupWidgetTutorialAsync(
                this, _tutorialViewContext, _tutorialUpperCanvas, StopToken);
        }

        /// <summary>
        /// Runs the FTUE map tutorial and records whether it finished with
        /// TutorialResult.Completed. Both IsCompleted and that result must hold for the flag to be
        /// set.
        /// </summary>
        private async Task TryStartFtueMapTutorialAsync()
        {
            var result = await _ftueMapLobbyFlowService.TryStartMapTutorialAsync(
                this, _tutorialViewContext, _tutorialUpperCanvas, StopToken);
            _hasFtueMapTutorialShown = result.IsCompleted && result.Result == TutorialResult.Completed;
        }

        /// <summary>
        /// Shows the first milestone finger at most once per session. The session flag is set only
        /// when the service reports that the tutorial was shown.
        /// </summary>
        private async Task TryStartMapFirstMilestoneTutorialAsync()
        {
            if (_transientSessionSettings.IsFirstMilestoneFingerShown)
            {
                return;
            }
            // Unlike the other FTUE calls, this one uses the controller's ViewContext instead of
            // the tutorial view context, though it still draws on the upper tutorial container.
            bool isShown = await _ftueMapLobbyFlowService.TryStartMapFirstMilestoneTutorialAsync(
                this, ViewContext, _tutorialUpperCanvas, StopToken);
            if (isShown)
            {
                _transientSessionSettings.IsFirstMilestoneFingerShown = true;
            }
        }
        
        /// <summary>
        /// Subscribes for later login rewards before handling the ones already received.
        /// </summary>
        private Task ProcessLoginRewardsAsync()
        {
            _loginRewardsEventProducer.LoginRewardsReceived += OnLoginRewardsReceived;

            return HandleLoginRewardsAsync();
        }

        /// <summary>
        /// Unlike refunds and recovery rewards, login rewards received later are handled straight
        /// away, without waiting for the lobby flow to end.
        /// </summary>
        private async void OnLoginRewardsReceived()
        {
            if (IsControllerAlive)
            {
                await HandleLoginRewardsAsync();
            }
        }

        private Task HandleLoginRewardsAsync()
        {
            return _handleLoginRewardsCommand.ExecuteAsync(this);
        }

        private void TryShowFirstTimeBoostExpired()
        {
            _ftueMapLobbyFlowService.TryShowFirstTimeExpiredTooltip();
        }

        /// <summary>
        /// Raises the quests badge request on the aggregator; it does not wait for any listener.
        /// </summary>
        private void ShowQuestsIconBadge()
        {
            _questsEventAggregator.QuestIconBadgeRequested.Raise();
        }

        /// <summary>
        /// Runs a two-step sub-flow under the controller's stop token: remote map lock rewards
        /// first, then every gradual unlock locker. The lockers' unlock attempts run together
        /// through Task.WhenAll, so the step finishes when the slowest one does. An empty locker
        /// array completes at once.
        /// </summary>
        private Task HandleGradualUnlockAsync()
        {
            return new Flow(StopToken, nameof(HandleGradualUnlockAsync))
                // First show anything from opened remote rewards.
                .WithTask(TryHandleGradualUnlockRewardsAsync)
                // Then look at the gradually unlockable options.
                .WithTask(() => Task.WhenAll(_gradualUnlockItemLockers
                    .Select(m => m.TryUnlockAsync(StopToken))))
                .Run();
        }

        /// <summary>
        /// Lets the rewards handler reveal the map lock opened popup rewards in this controller's
        /// view context; no extra argument is passed.
        /// </summary>
        private Task TryHandleGradualUnlockRewardsAsync()
        {
            return _rewardsHandler.HandleAsync(this, RewardType.RewardsMapLockOpenedPopupRevealing, null, ViewContext);
        }
       
        #endregion
    }

    #endregion
}
