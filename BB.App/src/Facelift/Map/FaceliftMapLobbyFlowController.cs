/*
 * Runs the ordered sequence of popups, rewards, tutorials and feature triggers shown when the
 * player lands on the map lobby, including the return from a bingo game. OnInitialize builds the
 * gift tutorial controller and adds the returned game result and disconnect context to a
 * LobbyGameResultAggregator, whose unlocked cities later feed the city ticket popups. OnStart
 * creates a new completion source and runs one Flow of named steps, several of which subscribe to
 * event producers so that later events repeat the same handling. Refund and recovery handlers wait
 * on that completion source before acting, and OnStop removes every subscription made by OnStart
 * and the flow steps.
 */
using BB.App.Map;
using BB.App.Map.Lobby;
using BB.App.Games;
using BB.Controllers;
using BB.Features.Login;
using BB.Features.MapMilestones;
using System;
using System.Linq;
using System.Threading.Tasks;
using XLog;
using BB.Features.Bsn;
using BB.Features.PlayerTournament.Commands;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Communication;
using BB.App.FeaturedSystemObserver;
using BB.App.Tutorial.Common;
using BB.Features.Chef.External;
using BB.Features.RewardsRecovery;
using BB.Features.Rewards;
using BB.Features.MetaChallenge.Common;
using BB.Features.MetaChallenge.Common.Analytics;
using BB.Features.Piggy.Common;
using Monosyne.Scene.V3;
using BB.UI;
using BB.App.Map.Models;
using BB.Features.LoginRewards.Common;
using BB;
using BB.Utils;
using Core;
using BB.App.Tutorial.BingoMap.Ftue;
using Core.Utils;
using BB.Features.City;
using BB.Features.Tutorial;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Events;
using Monosyne;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.VideoAds.Rewarding;
using BB.Features.VideoAds.Rewarding.Commands;
using BB.Features.Settings;
using BB.Features.GameStates;
using GameState = BB.Features.GameStates.GameState;

namespace BB.App.Facelift.Map
{
    /// <summary>
    /// Lobby controller for the map layout; its work happens in OnInitialize and in the flow
    /// started by OnStart, not in the constructor.
    /// </summary>
    public class FaceliftMapLobbyFlowController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("FaceliftMapLobbyFlowController");

        /// <summary>
        /// Inputs set by the creator of the controller; they are read during initialization and by
        /// the flow steps, never written here.
        /// </summary>
        public class Parameters
        {
            /// <summary>
            /// When true, TryOpenDailyBonusAsync skips the daily bonus.
            /// </summary>
            public bool IsBackToLobby;
            /// <summary>
            /// Its runtime type selects the behaviour: GameResultBase feeds the aggregator,
            /// GameRedirectResult drives navigation and GameCompleteWithEventResult re-dispatches
            /// its event.
            /// </summary>
            public ReturnToMapResultBase ReturnToMapResult;
            /// <summary>
            /// Disconnect context; it adds a per-city lobby result in OnInitialize and supplies the
            /// unlock-animation reward ids, and it may be null.
            /// </summary>
            public RoomDisconnectedContext Context;
            public bool ShouldRedirectToRoom;
            public bool ShouldAutoLoadCity;
            /// <summary>
            /// Passed unchanged to the gift tutorial controller built in InitializeTutorial.
            /// </summary>
            public Task<Monosyne.Scene.V3.Widgets.AbstractButtonNode> GetGiftCenterButtonTask;
            /// <summary>
            /// Dereferenced in InitializeTutorial, so it must be set before OnInitialize runs; the
            /// tutorial steps also take its view context and upper canvas from it.
            /// </summary>
            public IFaceliftMapPanelLayout Layout;
        }

        private readonly Parameters _parameters;
        private readonly IControllerFactory _controllerFactory;
        private readonly IFeatureSystemObserver _featureSystemObserver;
        private readonly GameSession _gameSession;
        private readonly TransientSessionSettings _transientSessionSettings;
        private readonly BB.Features.DeepLinks.Common.IDeepLinksHandler _deepLinksHandler;
        private readonly BB.Features.CityTickets.IHandleCityTicketRewardsCommand _handleCityTicketRewardsCommand;
        private readonly BB.Features.Security.ICheckAppAccessCommand _checkAppAccessCommand;
        private readonly BB.Features.LevelUp.ILevelUpService _levelUpService;
        private readonly BB.Features.Rewards.IRewardsHandler _rewardsHandler;
        private readonly BB.Features.ProcessMilestone.IProcessMilestoneCommand _processMilestoneCommand;
        private readonly BB.Features.ProcessAchievements.IProcessAchievementsCommand _processAchievementsCommand;
        private readonly IProcessPlayerTournamentCommand _processPlayerTournamentCommand;
        private readonly Func<int, BB.Features.City.ICityFacade> _cityFacadeFactory;
        /// <summary>
        /// Owned by this instance; filled only in OnInitialize and read only by
        /// ShowCityTicketPopupsAsync.
        /// </summary>
        private readonly LobbyGameResultAggregator _gameResultAggregator;
        private readonly BB.Features.Refund.IRefundManager _refundManager;
        private readonly BB.Features.CityDisconnect.IRefundEventProducer _refundEventProducer;
        private readonly BB.Features.FeaturedSystem.IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly BB.Features.FeaturedSystem.IFeatureWorkflowProcessor _featureWorkflowProcessor;
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;
        private readonly ITriggerPiggyCommand _triggerPiggyCommand;
        private readonly BB.Features.Piggy.Common.Data.IPiggyService _piggyService;
        private readonly IGameStateManager _gameStateManager;
        private readonly BB.UI.Snapshots.ISnapshotManager _snapshotManager;
        private readonly IDispatchMapMilestoneCompletedObjectiveCommand _dispatchCompletedObjectivesCommand;
        private readonly BB.Features.Chef.External.IChefEventProducer _chefEventProducer;
        private readonly BB.Features.Chef.External.IChefLobbyProcessor _chefLobbyProcessor;
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly BB.Features.EditProfile.FirstTimeUserExperience.ISetInitialProfileFlowCommand _setInitialProfileFlowCommand;
        private readonly BB.Features.FeaturedSystem.ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly BB.Features.RewardsRecovery.IRewardRecoveryEventProducer _rewardRecoveryEventProducer;
        private readonly BB.Controllers.IOverlayFactory _overlayFactory;
        private readonly IFtueMapLobbyFlowService _ftueMapLobbyFlowService;
        private readonly AuthenticatedSession _authenticatedSession;
        private readonly BB.Features.LoginRewards.Common.ILoginRewardsEventProducer _loginRewardsEventProducer;
        private readonly IHandleLoginRewardsCommand _handleLoginRewardsCommand;
        private readonly BB.Features.Quests.QuestsEventAggregator _questsEventAggregator;
        /// <summary>
        /// Replaced on each OnStart and completed at the end of StartMapLobbyFlowAsync; the refund
        /// and recovery subscriptions are added by flow steps, after it is set.
        /// </summary>
        private TaskCompletionSource<Monosyne.Unit> _lobbyFlowCompletion;
        private readonly IVideoAdsRewardingRecoveryEventDispatcher _videoAdsRewardingRecoveryEventDispatcher;
        private readonly IVideoAdsProcessHistoricalMessagesCommand _videoAdsProcessHistoricalMessagesCommand;
        private readonly BB.Features.FeaturedSystem.Triggering.IFeaturedTriggeringSystem _featuredTriggeringSystem;
        /// <summary>
        /// Created in OnInitialize and disposed in OnDispose.
        /// </summary>
        private NewFriendsCenterMapGiftTutorialControllerBase _mapGiftTutorialController;
        /// <summary>
        /// Written by TryStartFtueMapTutorialAsync and read by TryOpenDailyBonusAsync, which
        /// appears later in the flow, so a map tutorial started in this flow suppresses the daily
        /// bonus.
        /// </summary>
        private bool _hasFtueMapTutorialShown = false;

        public FaceliftMapLobbyFlowController(
            Parameters parameters,
            IControllerFactory controllerFactory,
            IFeatureSystemObserver featureSystemObserver,
            GameSession gameSession,
            TransientSessionSettings transientSessionSettings,
            BB.Features.DeepLinks.Common.IDeepLinksHandler deepLinksHandler,
            BB.Features.CityTickets.IHandleCityTicketRewardsCommand handleCityTicketRewardsCommand,
            BB.Features.Security.ICheckAppAccessCommand checkAppAccessCommand,
            BB.Features.LevelUp.ILevelUpService levelUpService,
            BB.Features.Rewards.IRewardsHandler rewardsHandler,
            BB.Features.ProcessMilestone.IProcessMilestoneCommand processMilestoneCommand,
            BB.Features.ProcessAchievements.IProcessAchievementsCommand processAchievementsCommand,
            IProcessPlayerTournamentCommand processPlayerTournamentCommand,
            Func<int, BB.Features.City.ICityFacade> cityFacadeFactory,
            BB.Features.Refund.IRefundManager refundManager,
            BB.Features.CityDisconnect.IRefundEventProducer refundEventProducer,
            BB.Features.FeaturedSystem.IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            BB.Features.FeaturedSystem.IFeatureWorkflowProcessor featureWorkflowProcessor,
            IOpenMetaChallengeCommand openMetaChallengeCommand,
            ITriggerPiggyCommand triggerPiggyCommand,
            BB.Features.Piggy.Common.Data.IPiggyService piggyService,
            IGameStateManager gameStateManager,
            BB.UI.Snapshots.ISnapshotManager snapshotManager,
            BB.Features.MapMilestones.IDispatchMapMilestoneCompletedObjectiveCommand dispatchCompletedObjectivesCommand,
            BB.Features.Chef.External.IChefEventProducer chefEventProducer,
            BB.Features.Chef.External.IChefLobbyProcessor chefLobbyProcessor,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings,
            BB.Features.EditProfile.FirstTimeUserExperience.ISetInitialProfileFlowCommand setInitialProfileFlowCommand,
            BB.Features.FeaturedSystem.ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            BB.Features.RewardsRecovery.IRewardRecoveryEventProducer rewardRecoveryEventProducer,
            BB.Controllers.IOverlayFactory overlayFactory,
            IFtueMapLobbyFlowService ftueMapLobbyFlowService,
            IVideoAdsRewardingRecoveryEventDispatcher videoAdsRewardingRecoveryEventDispatcher,
            IVideoAdsProcessHistoricalMessagesCommand videoAdsProcessHistoricalMessagesCommand,
            AuthenticatedSession authenticatedSession,
            BB.Features.LoginRewards.Common.ILoginRewardsEventProducer loginRewardsEventProducer,
            IHandleLoginRewardsCommand handleLoginRewardsCommand,
            BB.Features.Quests.QuestsEventAggregator questsEventAggregator,
            BB.Features.FeaturedSystem.Triggering.IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _parameters = parameters;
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
            // The aggregator is created here rather than injected, so each controller starts with
            // no results.
            _gameResultAggregator = new LobbyGameResultAggregator();
        }

        /// <summary>
        /// Only a returned bingo game adds anything: ReturnToMapResult must be a GameResultBase
        /// whose GameInfo is a BingoGameInfo; any other result leaves the aggregator empty, and the
        /// city ticket step then receives no cities.
        /// </summary>
        protected override void OnInitialize()
        {
            // Runs first because the tutorial controller needs the layout's tutorial view context
            // before the flow starts.
            InitializeTutorial();

            if (_parameters.ReturnToMapResult is GameResultBase gameResult)
            {
                if (gameResult.GameInfo is BingoGameInfo bingoGameInfo)
                {
                    if (bingoGameInfo.BingoRoomInfo != null)
                    {
                        // Room rewards are added only when the game carried room info.
                        _gameResultAggregator.Add(bingoGameInfo.BingoRewardsInfo.ToLobbyResultModel());
                    }

                    if (_parameters.Context != null)
                    {
                        // The disconnect context is converted against the bingo game's city id, so
                        // its result is tied to the city that was played.
                        _gameResultAggregator.Add(_parameters.Context.ToLobbyResultModel(bingoGameInfo.CityId));
                    }
                }
            }
        }

        /// <summary>
        /// The video-ads subscription is made before the flow, so historical messages can be
        /// processed while the lobby steps are still running.
        /// </summary>
        protected override async void OnStart()
        {
            _videoAdsRewardingRecoveryEventDispatcher.HistoricalMessagesProcessingRequired += OnVideoAdsHistoricalMessagesProcessingRequired;
            // A new source on every start, so a restarted controller does not find the previous
            // run's task already completed.
            _lobbyFlowCompletion = new TaskCompletionSource<Monosyne.Unit>();
            // The whole lobby sequence is awaited here; OnStart itself returns to its caller at
            // the first await.
            await StartMapLobbyFlowAsync();
        }

        /// <summary>
        /// Removes each handler added by OnStart and the flow steps; removing a handler that was
        /// never added is a no-op for C# events, so stopping before a step subscribed is harmless.
        /// Snapshots are left enabled.
        /// </summary>
        protected override void OnStop()
        {
            _snapshotManager.IsEnabled = true;
            _deepLinksHandler.DeepLinkReceived -= OnDeepLinkReceived;
            _refundEventProducer.RefundReceived -= OnRefundReceived;
            _chefEventProducer.LobbyProcessingRequested -= OnLobbyProcessingRequested;
            _rewardRecoveryEventProducer.RecoveryRewardsReceived -= OnRecoveryRewardReceived;
            _loginRewardsEventProducer.LoginRewardsReceived -= OnLoginRewardsReceived;
            _videoAdsRewardingRecoveryEventDispatcher.HistoricalMessagesProcessingRequired -= OnVideoAdsHistoricalMessagesProcessingRequired;
        }

        /// <summary>
        /// The gift tutorial controller is created in OnInitialize, so it exists by the time the
        /// controller is disposed.
        /// </summary>
        protected override void OnDispose()
        {
            _mapGiftTutorialController.Dispose();
        }

        /// <summary>
        /// Not awaited; the StopToken passed in lets the command end its work when this controller
        /// stops.
        /// </summary>
        private void OnVideoAdsHistoricalMessagesProcessingRequired()
        {
            _videoAdsProcessHistoricalMessagesCommand.Process(ViewContext, StopToken);
        }

        /// <summary>
        /// The link string is not used; the handler is asked to process whatever links it currently
        /// holds, the same call ProcessDeepLinksAsync makes.
        /// </summary>
        private async void OnDeepLinkReceived(string deepLink)
        {
            await _deepLinksHandler.ProcessLinksAsync(this);
        }

        /// <summary>
        /// Holds the claim until the lobby flow has finished or StopToken fires, so a refund that
        /// arrives mid-flow is not shown over the other lobby popups.
        /// </summary>
        private async void OnRefundReceived()
        {
            await _lobbyFlowCompletion.Task.WithFastCancellationSafe(StopToken, default(Unit));

            await _refundManager.ClaimCreditsRefundAsync(this);
        }

        /// <summary>
        /// Repeats the chef lobby processing done by ProcessChefEventAsync whenever the producer
        /// requests it.
        /// </summary>
        private async void OnLobbyProcessingRequested()
        {
            await _chefLobbyProcessor.ProcessAsync(this);
        }

        /// <summary>
        /// Like refunds, recovery rewards wait for the whole lobby flow to finish.
        /// </summary>
        private async void OnRecoveryRewardReceived()
        {
            Log.Debug("Recovery reward received: Waiting for complete lobby flow to handle");

            await _lobbyFlowCompletion.Task.WithFastCancellationSafe(StopToken, default(Unit));

            // The wait can also end through StopToken, so the handler checks that the controller
            // is still alive before showing rewards.
            if (IsControllerAlive)
            {
                await HandleRecoveryRewardsAsync();
            }
        }

        /// <summary>
        /// Login rewards do not wait for the flow; they are handled at once while the controller is
        /// alive.
        /// </summary>
        private async void OnLoginRewardsReceived()
        {
            if (IsControllerAlive)
            {
                await HandleLoginRewardsAsync();
            }
        }

        /// <summary>
        /// The gift tutorial is placed in the layout's tutorial view context rather than in this
        /// controller's own context.
        /// </summary>
        private void InitializeTutorial()
        {
            var parameters = new NewFriendsCenterMapGiftTutorialControllerBase.Parameters { GetGiftCenterButtonTask = _parameters.GetGiftCenterButtonTask };

            _mapGiftTutorialController = _controllerFactory.CreateEx<NewFriendsCenterMapGiftTutorialControllerBase, NewFriendsCenterMapGiftTutorialControllerBase.Parameters>(parameters)
                                                .WithContext(_parameters.Layout.TutorialViewContext)
                                                .Build();
        }

        /// <summary>
        /// Subscribing steps come before their handlers are needed: refunds, deep links, chef,
        /// recovery and login rewards each subscribe and then process what is already pending.
        /// TryOpenDailyBonusAsync reads the flag set by TryStartFtueMapTutorialAsync, so it is
        /// listed after it.
        /// </summary>
        private async Task StartMapLobbyFlowAsync()
        {
            // A flow left over from before a restart ends on its own source, not on this start's.
            var lobbyFlowCompletion = _lobbyFlowCompletion;
            // Navigation is listed before the tutorials, and the last step is the only one passed
            // an extra true argument.
            await new Flow(StopToken, "Start map lobby flow")
                          .WithTask(ProcessLoginRewardsAsync, nameof(ProcessLoginRewardsAsync))

                          .WithTask(ProcessPreAnimationRewardsAsync, nameof(ProcessPreAnimationRewardsAsync))
                          .WithTask(ProcessRefundsAsync, nameof(ProcessRefundsAsync))

                          .WithTask(PlayCityUnlockedAnimationAsync, nameof(PlayCityUnlockedAnimationAsync))

                          .WithTask(ProcessNavigationAsync, nameof(ProcessNavigationAsync))

                          .WithTask(TryStartFtueMapTutorialAsync, nameof(TryStartFtueMapTutorialAsync))

                          .WithTask(ProcessPlayerTournamentsAsync, nameof(ProcessPlayerTournamentsAsync))
                          .WithTask(TryOpenDailyBonusAsync, nameof(TryOpenDailyBonusAsync))
                          .WithTask(ProcessNewFriendsCenterFeatureAsync, nameof(ProcessNewFriendsCenterFeatureAsync))
                          .WithTask(UpdateGameStateAsync, nameof(UpdateGameStateAsync))

                          .WithTask(LoginAndSetProfileFlowAsync, nameof(LoginAndSetProfileFlowAsync))

                          .WithTask(TryStartFtueMapPowerupWidgetTutorialAsync, nameof(TryStartFtueMapPowerupWidgetTutorialAsync))

                          .WithTask(ShowCityTicketPopupsAsync, nameof(ShowCityTicketPopupsAsync))
                          .WithTask(ProcessDeepLinksAsync, nameof(ProcessDeepLinksAsync))
                          .WithTask(CheckAppAccessAsync, nameof(CheckAppAccessAsync))

                          .WithTask(ProcessMilestoneAsync, nameof(ProcessMilestoneAsync))
                          .WithTask(CheckLevelUpAsync, nameof(CheckLevelUpAsync))
                          .WithTask(ProcessAchievementsAsync, nameof(ProcessAchievementsAsync))

                          .WithTask(LaunchMetaChallengeAsync, nameof(LaunchMetaChallengeAsync))

                          .WithTask(ProcessChefEventAsync, nameof(ProcessChefEventAsync))

                          .WithTask(ProcessRecoveryRewardsAsync, nameof(ProcessRecoveryRewardsAsync))

                          .WithTask(TriggerPiggyAsync, nameof(TriggerPiggyAsync))

                          .WithVoid(ProcessGameCompleteWithEvent, nameof(ProcessGameCompleteWithEvent))
                          .WithVoid(TryShowFirstTimeBoostExpired, nameof(TryShowFirstTimeBoostExpired))
                          .WithVoid(ShowQuestsIconBadge, nameof(ShowQuestsIconBadge))
                          .WithTask(TryStartMapFirstMilestoneTutorialAsync, true, nameof(TryStartMapFirstMilestoneTutorialAsync))
                          .Run();
            // Completes only after every step above has run; OnRefundReceived and
            // OnRecoveryRewardReceived wait on this task, so refunds and recovery rewards that
            // arrive mid-flow are held until the whole lobby sequence ends. If Run throws, this
            // line is skipped and those waiters are released only by StopToken.
            lobbyFlowCompletion.SetResult(Unit.Nothing);
        }

        /// <summary>
        /// Snapshots are enabled before the trigger; the invisible overlay is disposed when the
        /// using block ends, even if the trigger throws.
        /// </summary>
        private async Task ProcessNewFriendsCenterFeatureAsync()
        {
            _snapshotManager.IsEnabled = true;

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _featuredTriggeringSystem.TriggerAsync(PredefinedTriggeringParams.NewFriendsCenterFeature, this);
            }
        }

        /// <summary>
        /// Only a GameCompleteWithEventResult carries an event; it is bubbled up to parent
        /// controllers near the end of the flow, after the popup steps.
        /// </summary>
        private void ProcessGameCompleteWithEvent()
        {
            var result = _parameters.ReturnToMapResult as GameCompleteWithEventResult;
            if (result != null)
            {
                base.DispatchBubblingEvent(result.Event);
            }
        }

        /// <summary>
        /// Player tournament results are processed with this controller as the host.
        /// </summary>
        private Task ProcessPlayerTournamentsAsync()
        {
            return _processPlayerTournamentCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// With a null Context the null-conditional gives a null array, which is passed through as
        /// is; otherwise, for unlock rewards with ids 3 and 7, the handler receives [3, 7].
        /// </summary>
        private Task ProcessPreAnimationRewardsAsync()
        {
            var rewards = _parameters.Context?.UnlockAnimationRewards.Select(m => m.Id).ToArray();
            return _rewardsHandler.HandleAsync(this, rewards, RewardsHandlerSettings.LobbyCityUnlockRewardsHandlerSettigns);
        }

        /// <summary>
        /// Navigates only when a redirect was requested and the result is a GameRedirectResult;
        /// other combinations do nothing.
        /// </summary>
        private async Task ProcessNavigationAsync()
        {
            if (_parameters.ShouldRedirectToRoom)
            {
                if (_parameters.ReturnToMapResult is GameRedirectResult redirectResult)
                {
                    var @event = new AsyncEvent();
                    // The postcard is shown by whichever parent handles the bubbling event, with
                    // the target city and the auto-load flag from Parameters.
                    base.DispatchBubblingEvent(new ShowCityPostcardEvent(redirectResult.TargetCityId, _parameters.ShouldAutoLoadCity, @event));
                    // Waits until the event's handler completes it, so the later steps do not
                    // start while the postcard is in progress.
                    await @event.WaitForResultAsync();
                }
            }
        }

        /// <summary>
        /// Synchronous; the service call only prepares the unlock animation, and the returned task
        /// is already complete.
        /// </summary>
        private Task PlayCityUnlockedAnimationAsync()
        {
            _ftueMapLobbyFlowService.TryInstrumentCityUnlockedAnimation();
            return Task.CompletedTask;
        }

        private Task ProcessRefundsAsync()
        {
            // Subscribed before claiming, so a refund that arrives during the claim reaches
            // OnRefundReceived, which then waits for the flow to end.
            _refundEventProducer.RefundReceived += OnRefundReceived;

            return _refundManager.ClaimCreditsRefundAsync(this);
        }

        /// <summary>
        /// Coming from GameLoading or GameRunning means a game has just ended, so the target is
        /// GameMap; any other current state gives GameLobby.
        /// </summary>
        private async Task UpdateGameStateAsync()
        {
            var pendingGameState = _gameStateManager.CurrentState.In(GameState.GameLoading, GameState.GameRunning)
                                     ? GameState.GameMap
                                     : GameState.GameLobby;
            // The order differs by target: for GameMap the feature handling switches before the
            // milestone popups; for GameLobby the popups come first and the state switch after.
            // For example, a return from GameRunning switches to GameMap and then shows the
            // popups.
            if (pendingGameState == GameState.GameMap)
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
        /// Skipped when the session cannot suggest login or the suggestion was already shown in
        /// this session.
        /// </summary>
        private async Task LoginAndSetProfileFlowAsync()
        {
            if (!_authenticatedSession.SupportsLoginSuggestion || _transientSessionSettings.IsLoginSuggestionShown)
            {
                return;
            }

            // The spinner overlay covers both branches and is removed when the using block ends.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                if (_bingoSocialNetworkSettings.IsFirstTimeUserExperienceFlowAvailable)
                {
                    await _setInitialProfileFlowCommand.ExecuteAsync(this, StopToken);
                }
                else
                {
                    var isLoginSucceeded = await _triggerFeatureWithSocialLoginCommand.ExecuteAsync(
                            this,
                            PredefinedTriggeringParams.LoginSuggestion,
                            BB.Features.Communication.Authentication.LoginSource.Lobby);

                    // Only a successful social login marks the suggestion as shown, so a declined
                    // or failed login is offered again the next time this flow runs in the
                    // session, and the profile branch never sets the flag.
                    if (isLoginSucceeded)
                    {
                        _transientSessionSettings.IsLoginSuggestionShown = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sorting by a bool in descending order puts true first, so mystery cities lead: unlocked
        /// cities 5 (normal) and 9 (mystery) become [9, 5]. The query is deferred, so the city
        /// facades are created when the command enumerates it.
        /// </summary>
        private Task ShowCityTicketPopupsAsync()
        {
            var sortedCities = _gameResultAggregator.GetUnlockedCities()
                                                    .OrderByDescending(t => _cityFacadeFactory(t).City.Type == BB.Features.City.Models.CityType.Mystery); // show mystery city first
            return _handleCityTicketRewardsCommand.ExecuteAsync(this, sortedCities);
        }

        /// <summary>
        /// Shared by both branches of UpdateGameStateAsync.
        /// </summary>
        private Task ShowMapMilestonePopupsAsync()
        {
            return _dispatchCompletedObjectivesCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Subscribes first and then handles the links already pending; links received later go
        /// through OnDeepLinkReceived.
        /// </summary>
        private Task ProcessDeepLinksAsync()
        {
            _deepLinksHandler.DeepLinkReceived += OnDeepLinkReceived;

            return _deepLinksHandler.ProcessLinksAsync(this);
        }

        private Task CheckAppAccessAsync()
        {
            return _checkAppAccessCommand.ExecuteAsync(this, null);
        }

        /// <summary>
        /// The milestone command runs only when a level change has not been handled yet or the
        /// inventory has enough experience to level up; otherwise the step completes at once.
        /// </summary>
        private Task ProcessMilestoneAsync()
        {
            if (_levelUpService.IsUnhandledLevelChangeOccured() || _gameSession.UserInventory.IsEnoughExperienceToLevelUp)
            {
                return _processMilestoneCommand.ExecuteAsync(this);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Level-up rewards are handled after milestone processing in the flow.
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
        /// Returns early when the meta challenge config is unavailable or its auto-launch flag is
        /// off.
        /// </summary>
        private async Task LaunchMetaChallengeAsync()
        {
            var mcalConfig = _featuredSystemGameConfigs.MCALConfig;
            if (!mcalConfig.IsAvailable)
            {
                return;
            }

            var config = mcalConfig.Config;
            var feature = mcalConfig.Feature;
            if (!config.IsAutoLaunchActive)
            {
                return;
            }

            // The child context is disposed once the open command returns, whatever its outcome.
            using (var childContext = ViewContext.CreateChild())
            {
                var isOpened = await _openMetaChallengeCommand.ExecuteAsync(this, config.MetaChallengeId, config.MetaChallengeType,
                                   OpenMetaChallengeSource.Lobby, childContext);
                // Only a successful open records the impression and clears IsAutoLaunchActive on
                // the config object, so later flows do not auto-open it again while that object
                // keeps the value.
                if (isOpened)
                {
                    _featureWorkflowProcessor.ProcessImpression(feature.ImpressionModel);
                    config.IsAutoLaunchActive = false;
                }
            }
        }

        /// <summary>
        /// Does nothing when the piggy config is disabled; otherwise it waits for the first piggy
        /// update, bounded by StopToken, and triggers only when the returned result reports
        /// IsCompleted.
        /// </summary>
        private async Task TriggerPiggyAsync()
        {
            if (!_piggyService.IsConfigEnabled)
            {
                return;
            }

            if ((await _piggyService.WaitForFirstUpdateAsync(StopToken)).IsCompleted)
            {
                await _triggerPiggyCommand.ExecuteAsync(this, BB.Features.Piggy.Common.Data.PiggySource.Lobby, ViewContext);
            }
        }

        /// <summary>
        /// Subscribes before processing, so later lobby-processing requests repeat the same work
        /// through OnLobbyProcessingRequested.
        /// </summary>
        private Task ProcessChefEventAsync()
        {
            _chefEventProducer.LobbyProcessingRequested += OnLobbyProcessingRequested;

            return _chefLobbyProcessor.ProcessAsync(this);
        }

        /// <summary>
        /// Handles pending recovery rewards now; later arrivals go through
        /// OnRecoveryRewardReceived, which also waits for the end of the flow.
        /// </summary>
        private Task ProcessRecoveryRewardsAsync()
        {
            _rewardRecoveryEventProducer.RecoveryRewardsReceived += OnRecoveryRewardReceived;

            return HandleRecoveryRewardsAsync();
        }

        /// <summary>
        /// Shared by the flow step and the event handler, so both paths hand the same Recovery
        /// event to the rewards handler.
        /// </summary>
        private Task HandleRecoveryRewardsAsync()
        {
            Log.Debug("Handle recovery rewards");
            return _rewardsHandler.HandleAsync(this, RewardEvent.Recovery);
        }

        /// <summary>
        /// Skips the daily bonus when the map tutorial started earlier in this flow or the player
        /// is coming back to the lobby.
        /// </summary>
        private Task TryOpenDailyBonusAsync()
        {
            if (_hasFtueMapTutorialShown || _parameters.IsBackToLobby)
            {
                return Task.CompletedTask;
            }

            return _ftueMapLobbyFlowService.TryOpenDailyBonusAsync(this);
        }

        /// <summary>
        /// Uses the layout's tutorial view context and upper canvas, and the StopToken bounds the
        /// tutorial.
        /// </summary>
        private Task TryStartFtueMapPowerupWidgetTutorialAsync()
        {
            var mapLayout = _parameters.Layout;
            return _ftueMapLobbyFlowService.TryStartMapPowerupWidgetTutorialAsync(this,
                                                                                  mapLayout.TutorialViewContext,
                                                                                  mapLayout.TutorialUpperCanvas,
                                                                                  StopToken);
        }

        /// <summary>
        /// The flag becomes true only when the call completed with TutorialResult.Started; any
        /// other outcome sets it to false.
        /// </summary>
        private async Task TryStartFtueMapTutorialAsync()
        {
            var mapLayout = _parameters.Layout;
            var result = await _ftueMapLobbyFlowService.TryStartMapTutorialAsync(this,
                                                                                 mapLayout.TutorialViewContext,
                                                                                 mapLayout.TutorialUpperCanvas,
                                                                                 StopToken);
            _hasFtueMapTutorialShown = result.IsCompleted && result.Result == TutorialResult.Started;
        }

        /// <summary>
        /// Shown at most once per session: the transient flag is set only after a successful start.
        /// Unlike the other tutorials, it uses this controller's own view context with the layout's
        /// upper canvas.
        /// </summary>
        private async Task TryStartMapFirstMilestoneTutorialAsync()
        {
            if (_transientSessionSettings.IsFirstMilestoneFingerShown)
            {
                return;
            }

            var firstMilestoneTutorialShown = await _ftueMapLobbyFlowService.TryStartMapFirstMilestoneTutorialAsync(this,
                                                                                                                    base.ViewContext,
                                                                                                                    _parameters.Layout.TutorialUpperCanvas,
                                                                                                                    base.StopToken);
            if (firstMilestoneTutorialShown)
            {
                _transientSessionSettings.IsFirstMilestoneFingerShown = true;
            }
        }

        /// <summary>
        /// The first flow step: it subscribes before handling, so rewards received later in the
        /// session are also processed through OnLoginRewardsReceived.
        /// </summary>
        private Task ProcessLoginRewardsAsync()
        {
            _loginRewardsEventProducer.LoginRewardsReceived += OnLoginRewardsReceived;

            return HandleLoginRewardsAsync();
        }

        /// <summary>
        /// Shared by the flow step and the event handler.
        /// </summary>
        private Task HandleLoginRewardsAsync()
        {
            return _handleLoginRewardsCommand.ExecuteAsync(this);
        }

        /// <summary>
        /// Synchronous step; whether the tooltip appears is decided by the service.
        /// </summary>
        private void TryShowFirstTimeBoostExpired()
        {
            _ftueMapLobbyFlowService.TryShowFirstTimeExpiredTooltip();
        }

        /// <summary>
        /// Raises the quests badge request near the end of the flow, after the rewards and popups.
        /// </summary>
        private void ShowQuestsIconBadge()
        {
            _questsEventAggregator.QuestIconBadgeRequested.Raise();
        }
    }
}
