/*
 * Drives the main team screen popup from creation to its result. OnInitialize builds the popup and
 * two tooltips. OnStart subscribes to view and producer events, attaches the header, chat and
 * game-cycle child controllers, and shows the previous-cycle reward and invite popups when needed.
 * It then waits for the game cycle to exist, shows the popup, and completes with the returned
 * TeamNavigationModel or cancels. Flows that open nested popups (previous-cycle collect, tutorial,
 * timer refresh, claim all) run one at a time through a single semaphore slot. They share _model,
 * which a timer refresh replaces and whose milestone statuses some handlers change in place.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.LoadingMonitoring;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.Chat;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CollectMilestones;
using BB.Features.Teams.Find;
using BB.Features.Teams.Invite;
using BB.Features.Teams.MainTeamHeader;
using BB.Features.Teams.MainTeamScreen.GameCycle;
using BB.Features.Teams.MainTeamScreen.GameCycle.Events;
using BB.Features.Teams.MainTeamScreen.Rules;
using BB.Features.Teams.MainTeamScreen.Views;
using BB.Features.Teams.TeamInfo;
using BB.Features.Teams.TeamManagement;
using BB.Features.Teams.TeamManagement.Views;
using BB.Features.Teams.Tutorial;
using BB.Features.Tutorial;
using BB.UI.ShowingBehavior;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Ioc;
using Monosyne;
using Monosyne.Scene.V3;
using MainScreenTeamPopupShownEvent = BB.Features.Teams.MainTeamScreen.Events.TeamPopupShownEvent;

namespace BB.Features.Teams.MainTeamScreen
{
    /// <summary>
    /// Finishes through Complete with the navigation chosen while the popup is open, or through
    /// Cancel when the popup is cancelled, the controller dies mid-flow or required resources fail
    /// to load.
    /// </summary>
    [SuppressMessage("ReSharper", "PartialTypeWithSinglePart")]
    [SuppressMessage("ReSharper", "ArrangeObjectCreationWhenTypeNotEvident")]
    [SuppressMessage("ReSharper", "ExceptionNotDocumented")]
    [SuppressMessage("ReSharper", "ExceptionNotDocumentedOptional")]
    internal class TeamPopupController : ControllerWithResultBase<TeamNavigationModel>
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamPopupPathResolver _pathResolver;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Holds the opening model and the two flags read in OnStart and ShowTeamCreatedPopupAsync;
        /// it is never replaced, unlike _model.
        /// </summary>
        private readonly Parameters _parameters;
        /// <summary>
        /// Initial count 1 lets one guarded flow hold the lock at a time. The others wait in
        /// LockSafeAsync with StopToken. It is disposed in OnDispose.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Captured once from the opening model; OnTimerStopped replaces _model but leaves this
        /// reference as it was.
        /// </summary>
        private readonly TeamModel _team;
        private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
        private readonly IShowTeamRulesPopupCommand _showTeamRulesPopupCommand;
        private readonly ITeamsSettings _teamsSettings;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamPopupViewFactory _viewFactory;
        private readonly ITeamManagementPathResolver _teamManagementPathResolver;
        private readonly IOpenTeamsCollectMilestonesPopupCommand _openTeamsCollectMilestonesPopupCommand;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly ITeamsEventProducer _eventProducer;
        private readonly IOpenFindTeamPopupCommand _openFindTeamPopupCommand;
        private readonly IOpenTeamInfoPopupCommand _openTeamInfoPopupCommand;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;
        private readonly ITeamsEventDispatcher _eventDispatcher;
        private readonly ICreateResourceCommand _createResourceCommand;
        /// <summary>
        /// Created in OnInitialize, so every handler and setup method assumes OnInitialize ran
        /// before OnStart.
        /// </summary>
        private ITeamPopup _teamPopup;
        private ISharedGoalInfoTooltip _sharedGoalProgressTooltip;
        private ISharedGoalInfoTooltip _sharedGoalClaimTooltip;
        private TeamHeaderController _teamHeaderController;
        /// <summary>
        /// Stays null when the model has no milestones; ShowTutorialAsync uses that null as its "no
        /// game cycle" signal.
        /// </summary>
        private TeamGameCycleController _teamGameCycleController;
        /// <summary>
        /// Null when the chat feature is off; removed and disposed when the chat service reports it
        /// is unavailable.
        /// </summary>
        private TeamChatController _teamChatController;
        /// <summary>
        /// Starts as the opening model and is replaced by the server result in OnTimerStopped.
        /// OnSharedGoalReached and OnClaimAllClicked rewrite milestone statuses on it directly.
        /// </summary>
        private TeamGameCycleModel _model;
        /// <summary>
        /// Recreated on each SetupTeamCycle call and completed either at once (no milestones) or by
        /// TeamGameCycleCreatedEvent; OnStart awaits it before showing the popup.
        /// </summary>
        private TaskCompletionSource<Unit> _gameCycleCreated;

        public TeamPopupController([NotNull] Parameters parameters,
            [NotNull] IShowPopupCommand showPopupCommand,
            [NotNull] ITeamPopupPathResolver pathResolver,
            [NotNull] ICreateControllerCommand createControllerCommand,
            [NotNull] IOverlayFactory overlayFactory,
            [NotNull] ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
            [NotNull] ITeamsEventDispatcher eventDispatcher,
            [NotNull] IShowTeamRulesPopupCommand showTeamRulesPopupCommand,
            [NotNull] ITeamsSettings teamsSettings,
            [NotNull] ITeamsAnalytics teamsAnalytics,
            [NotNull] ITeamPopupViewFactory viewFactory,
            [NotNull] ITeamManagementPathResolver teamManagementPathResolver,
            [NotNull] IOpenTeamsCollectMilestonesPopupCommand openTeamsCollectMilestonesPopupCommand,
            [NotNull] ITeamsCommunicationService teamsCommunicationService,
            [NotNull] ITeamsEventProducer eventProducer,
            [NotNull] IOpenFindTeamPopupCommand openFindTeamPopupCommand,
            [NotNull] IOpenTeamInfoPopupCommand openTeamInfoPopupCommand,
            [NotNull] LoadingMonitoringEventAggregator loadingMonitoringEventAggregator,
            [NotNull] ICreateResourceCommand createResourceCommand)
        {
            _parameters = parameters;
            // The model and team come from the parameters so that setup code and handlers can read
            // them without going through _parameters.
            _model = parameters.Model;
            _team = _model.Team;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
            _showTeamRulesPopupCommand = showTeamRulesPopupCommand;

            _teamsSettings = teamsSettings;
            _teamsAnalytics = teamsAnalytics;
            _viewFactory = viewFactory;
            _teamManagementPathResolver = teamManagementPathResolver;
            _openTeamsCollectMilestonesPopupCommand = openTeamsCollectMilestonesPopupCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _eventProducer = eventProducer;
            _openFindTeamPopupCommand = openFindTeamPopupCommand;
            _openTeamInfoPopupCommand = openTeamInfoPopupCommand;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
            _createResourceCommand = createResourceCommand;

            _semaphore = new SemaphoreSlim(1);
            _eventProducer = eventProducer;
            _eventDispatcher = eventDispatcher;
        }

        #region LifeCycle

        /// <inheritdoc />
        protected override void OnInitialize()
        {
            // The logo id comes from the opening team; a later model refresh does not rebuild the
            // popup.
            _teamPopup = _viewFactory.CreateTeamPopup(_parameters.Model.Team.LogoId);
            _sharedGoalProgressTooltip = _viewFactory.CreateSharedGoalProgressTooltip();
            _sharedGoalClaimTooltip = _viewFactory.CreateSharedGoalClaimTooltip();
        }

        /// <inheritdoc />
        protected override async void OnStart()
        {
            // Every subscription made here is undone one for one in OnStop.
            _teamPopup.Loaded += OnTeamPopupLoaded;
            _teamPopup.CancelClicked += OnCancelClicked;
            _teamPopup.ClaimAllClicked += OnClaimAllClicked;
            _teamPopup.TimerStopped += OnTimerStopped;
            _teamPopup.SharedGoalInfoClicked += OnSharedGoalClicked;
            // Subscribed before UpdateGameCycleAsync because that call may already open the
            // previous-cycle collect popup, which raises this event.
            _eventProducer.CollectPopupIsAppearing.Subscribe(OnCollectPopupIsAppearing);

            // Header and chat are attached before the game cycle, so they exist during the
            // previous-cycle reward popup that UpdateGameCycleAsync may show.
            SetupHeader();
            SetupChat();
            await UpdateGameCycleAsync();

            // The controller can be stopped while awaiting the reward popup; the flow then cancels
            // instead of subscribing or showing anything more.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            // Subscribed only once _model and the shared goal UI are set up, because the handler
            // promotes milestones on _model and animates the shared goal.
            _eventProducer.SharedGoalReached.SubscribeWithReplay(OnSharedGoalReached);

            if (_parameters.IsOpenWithInvitePopup)
            {
                // The invite popup is shown before the main popup when the caller asked for it,
                // and the same death check follows it.
                await ShowInvitePopupAsync();

                if (IsControllerDead)
                {
                    Cancel();
                    return;
                }
            }

            // Start must not finish before the game cycle exists. This waits for the
            // TeamGameCycleCreatedEvent case in HandleEvent, which completes the source created in
            // SetupTeamCycle, or for SetupTeamCycle itself when there are no milestones.
            await _gameCycleCreated.Task;

            OperationResult<TeamNavigationModel> openTeamPopupResult;
            // Linking both tokens lets the popup be dismissed either by this controller stopping
            // or by the navigation provider's close-popup source. The linked source is disposed as
            // soon as the popup returns.
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken, _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
            {
                // The impression and loading tracking fire only after every preliminary popup is
                // done, right before the main popup is shown.
                _teamsAnalytics.SendMainTeamScreenImpression();
                FeaturesLoadingMonitoringHelper.TrackFeatureOpened("teams", Canvas, _loadingMonitoringEventAggregator);
                openTeamPopupResult = await _showPopupCommand.ShowPopupAsync(_teamPopup, ViewContext, linkedTokenSource.Token, new TeamsShowingBehavior());
            }

            // The popup result is used only while the controller is alive. A cancelled result
            // cancels, and any other result completes with its navigation model. A dead controller
            // always cancels.
            if (IsControllerAlive)
            {
                if (openTeamPopupResult.IsCancelled)
                {
                    Cancel();
                    return;
                }

                Complete(openTeamPopupResult.Result);
                return;
            }

            Cancel();
        }

        /// <inheritdoc />
        protected override void OnStop()
        {
            // Mirrors OnStart, including the SharedGoalReached subscription that OnStart adds
            // later than the others.
            _teamPopup.Loaded -= OnTeamPopupLoaded;
            _teamPopup.CancelClicked -= OnCancelClicked;
            _teamPopup.ClaimAllClicked -= OnClaimAllClicked;
            _teamPopup.TimerStopped -= OnTimerStopped;
            _teamPopup.SharedGoalInfoClicked -= OnSharedGoalClicked;
            _eventProducer.SharedGoalReached.Unsubscribe(OnSharedGoalReached);
            _eventProducer.CollectPopupIsAppearing.Unsubscribe(OnCollectPopupIsAppearing);
        }

        /// <inheritdoc />
        protected override void OnDispose()
        {
            // The semaphore is disposed here, so no guarded flow may still be waiting on it after
            // disposal.
            _semaphore.Dispose();
            _teamPopup.Dispose();
            _sharedGoalProgressTooltip.Dispose();
            _sharedGoalClaimTooltip.Dispose();
        }

        #endregion

        #region Event processing

        /// <inheritdoc />
        protected override bool HandleEvent(IEvent e)
        {
            // Handles events bubbling up from child controllers; handled cases return true so they
            // are not passed to the base class.
            switch (e)
            {
                case TeamsNavigationEvent navigationEvent:
                    // Closes the popup with the navigation the event carries, which becomes the
                    // popup result that OnStart acts on.
                    _teamPopup.DoClose(navigationEvent.Navigation);
                    return true;
                case TeamInviteFriendsButtonClickedEvent teamInviteClickedEvent:
                    // The async flows run through HandleAsyncEvent so this synchronous handler can
                    // return at once.
                    HandleAsyncEvent(teamInviteClickedEvent, ev => ShowInvitePopupAsync());
                    return true;
                case TeamInfoButtonClickedEvent teamInfoButtonClickedEvent:
                    // Last-seen chat messages are sent before leaving for the info or find screen;
                    // the Show methods send them again when they start.
                    _eventDispatcher.DispatchSendLastSeenChatMessages();
                    HandleAsyncEvent(teamInfoButtonClickedEvent, ev => ShowTeamInfoAsync());
                    return true;
                case FindTeamButtonClickedEvent findTeamClickedEvent:
                    _eventDispatcher.DispatchSendLastSeenChatMessages();
                    HandleAsyncEvent(findTeamClickedEvent, ev => ShowFindTeamAsync());
                    return true;
                case TeamHelpButtonClickedEvent helpButtonClickedEvent:
                    HandleAsyncEvent(helpButtonClickedEvent, ev => ShowRulesAsync());
                    return true;
                case TeamsChatServiceUnavailableEvent _:
                    // isChatActive is true here, while SetupChat passes false when the feature is
                    // off; the chat controller is removed and disposed afterwards.
                    _teamPopup.DisableChat(isChatActive: true);
                    _teamsAnalytics.SendTeamsChatIsUnavailableImpression();
                    RemoveController(_teamChatController, dispose: true);
                    return true;
                case TeamGameCycleCreatedEvent _:
                    // Completes the source that OnStart awaits before showing the popup.
                    _gameCycleCreated.SetResult(Unit.Nothing);
                    return true;
            }

            return base.HandleEvent(e);
        }

        #endregion

        #region Setup methods

        /// <summary>
        /// Places the header into the popup's header slot and keeps the controller, because
        /// OnTeamPopupLoaded and the tutorial use it later.
        /// </summary>
        private void SetupHeader()
        {
            _teamHeaderController = _createControllerCommand.CreateAndAddController<TeamHeaderController, TeamModel>(
                this,
                _team,
                canvas: _teamPopup.HeaderPlaceholder);
        }

        /// <summary>
        /// With the chat feature on, a chat controller receives the team and gift request info;
        /// otherwise the popup's chat area is disabled.
        /// </summary>
        private void SetupChat()
        {
            if (_teamsSettings.IsChatFeatureActive)
            {
                var chatParameters = new TeamChatController.Parameters(_team, _parameters.Model.GiftRequestInfo);
                _teamChatController = _createControllerCommand.CreateAndAddController<TeamChatController, TeamChatController.Parameters>(this, chatParameters, canvas: _teamPopup.ChatPlaceholder);
            }
            else
            {
                _teamPopup.DisableChat(isChatActive: false);
            }
        }

        #endregion

        #region Update UI Methods

        /// <summary>
        /// Rebuilds the game cycle and shared goal from the current _model, then shows
        /// previous-cycle rewards if there are any. OnStart and OnTimerStopped both call it.
        /// </summary>
        private async Task UpdateGameCycleAsync()
        {
            SetupTeamCycle();
            SetupSharedGoal();

            if (_model.HasPreviousCycleRewards)
            {
                // Holding the lock keeps the previous-cycle collect popup from overlapping the
                // tutorial, a timer refresh or claim all.
                using (await _semaphore.LockSafeAsync(StopToken))
                {
                    using (var childViewContext = ViewContext.CreateChild())
                    {
                        // Checked after the lock is taken, because the wait may outlast the
                        // controller.
                        if (IsControllerDead)
                        {
                            return;
                        }

                        // The previous-cycle variant passes isPreviousCycle true and a default
                        // cycleId, and OnCollectPopupIsAppearing ignores it for the detonator.
                        await _openTeamsCollectMilestonesPopupCommand.ExecuteAsync(_model.PreviousCycleMilestones, this, childViewContext, isPreviousCycle: true, cycleId: default);
                    }
                }
            }
        }

        /// <summary>
        /// Each call makes a fresh completion source. With milestones, any existing cycle
        /// controller is removed first so a refresh replaces it, and the source completes only when
        /// the new controller raises TeamGameCycleCreatedEvent.
        /// </summary>
        private void SetupTeamCycle()
        {
            _gameCycleCreated = new TaskCompletionSource<Unit>();
            if (_model.HasMilestones)
            {
                this.RemoveIfNotNull(_teamGameCycleController);

                var parameters = new TeamGameCycleController.Parameters(_model, _teamPopup.MapScrollArea);
                _teamGameCycleController = _createControllerCommand.CreateAndAddController<TeamGameCycleController, TeamGameCycleController.Parameters>(this, parameters, canvas: _teamPopup.Content);
            }
            else
            {
                _teamPopup.DisableTeamGameCycleMap();
                // With no milestones, no controller will raise the created event, so the source
                // completes here and OnStart does not block.
                _gameCycleCreated.SetResult(Unit.Nothing);
            }
        }

        /// <summary>
        /// Sets the claim button from the milestone states. With the goal reached, ready milestones
        /// show it, locked ones disable it, and neither hides it. A goal not yet reached gets the
        /// not-reached state instead.
        /// </summary>
        private void SetupSharedGoal()
        {
            if (!_model.HasMilestones)
            {
                return;
            }

            _teamPopup.ShowSharedGoal(_model.Info);

            if (_model.Info.IsSharedGoalReached)
            {
                if (_model.HasReadyToCollectMilestones)
                {
                    _teamPopup.AnimateShowClaimButton();
                }
                else if (_model.HasLockedMilestones)
                {
                    _teamPopup.AnimateDisableClaimButton();
                }
                else
                {
                    // if there are non ReadyToCollect or Locked milestones, but the goal is reached, we need to hide the claim button
                    // because the user has collected all the milestones
                    _teamPopup.HideClaimButton();
                }

                _teamPopup.SetSharedGoalReadyToClaim();
            }
            else
            {
                _teamPopup.SetSharedGoalNotReached();
            }
        }

        /// <summary>
        /// Shows the tutorial under the lock behind an invisible overlay. The admin flag, the
        /// presence of a game cycle and the popup go to the tutorial controller.
        /// </summary>
        private async Task ShowTutorialAsync()
        {
            _eventDispatcher.DispatchBackgroundSoundStateChanged(play: true);
            using (await _semaphore.LockSafeAsync(StopToken))
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
                {
                    using (var childContext = ViewContext.CreateChild())
                    {
                        if (IsControllerDead)
                        {
                            return;
                        }

                        var hasGameCycle = _teamGameCycleController != null;
                        var parameters = new TeamTutorialController.Parameters(_model.Team.Role == TeamRole.Admin,
                            hasGameCycle,
                            () => _teamGameCycleController?.RulePosition ?? Vector2D.Zero,
                            () => _teamHeaderController.RulePosition,
                            _teamPopup);

                        await _createControllerCommand.CreateAndAddControllerAsync<TeamTutorialController, TeamTutorialController.Parameters, TutorialResult>(
                            this,
                            parameters,
                            viewContext: childContext,
                            canvas: Canvas);
                    }
                }
            }
        }

        /// <summary>
        /// Opens team info for the current team. On cancel or controller death the chat history is
        /// refreshed and the popup stays open; otherwise the popup closes with the returned
        /// navigation.
        /// </summary>
        private async Task ShowTeamInfoAsync()
        {
            _eventDispatcher.DispatchSendLastSeenChatMessages();

            using (var viewContext = ViewContext.CreateChild())
            {
                var openTeamResult = await _openTeamInfoPopupCommand.ExecuteAsync(this, viewContext, _team.Id);
                if (IsControllerDead || openTeamResult.IsCancelled)
                {
                    _eventDispatcher.DispatchUpdateMessagesHistoryChat();
                    return;
                }

                _teamPopup.DoClose(openTeamResult.Result);
            }
        }

        /// <summary>
        /// Same pattern as ShowTeamInfoAsync, but the popup is closed only after the child view
        /// context has been disposed.
        /// </summary>
        private async Task ShowFindTeamAsync()
        {
            _eventDispatcher.DispatchSendLastSeenChatMessages();

            TeamNavigationModel navigationResult;
            using (var viewContext = ViewContext.CreateChild())
            {
                var findTeamResult = await _openFindTeamPopupCommand.ExecuteAsync(this, viewContext, StopToken);
                if (IsControllerDead || findTeamResult.IsCancelled)
                {
                    _eventDispatcher.DispatchUpdateMessagesHistoryChat();
                    return;
                }

                navigationResult = findTeamResult.Result;
            }

            _teamPopup.DoClose(navigationResult);
        }

        /// <summary>
        /// The rules popup returns nothing used here; the chat history is refreshed only when the
        /// controller is still alive afterwards.
        /// </summary>
        private async Task ShowRulesAsync()
        {
            _eventDispatcher.DispatchSendLastSeenChatMessages();

            using (var childContext = ViewContext.CreateChild())
            {
                await _showTeamRulesPopupCommand.ExecuteAsync(childContext, StopToken);
            }

            if (IsControllerDead)
            {
                return;
            }

            _eventDispatcher.DispatchUpdateMessagesHistoryChat();
        }

        /// <summary>
        /// Runs from OnStart and from the invite button. An invisible overlay covers the popup
        /// while the invite controller runs with the team's minimum join level.
        /// </summary>
        private async Task ShowInvitePopupAsync()
        {
            _eventDispatcher.DispatchSendLastSeenChatMessages();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var parameters = new TeamInviteFriendsController.Parameters(_team.Restrictions.MinLevelToJoin);
                    await _createControllerCommand.CreateAndAddControllerAsync<TeamInviteFriendsController, TeamInviteFriendsController.Parameters, Unit>(
                        this,
                        parameters,
                        viewContext: childContext,
                        canvas: Canvas);

                    if (IsControllerDead)
                    {
                        // A dead controller cancels here; OnStart also checks IsControllerDead
                        // after this returns and cancels again.
                        Cancel();
                        return;
                    }

                    _eventDispatcher.DispatchUpdateMessagesHistoryChat();
                }
            }
        }

        #endregion

        #region Handle View Events

        /// <summary>
        /// Only analytics and the last-seen chat messages are handled here; the close itself
        /// reaches OnStart through the popup result.
        /// </summary>
        private void OnCancelClicked()
        {
            _teamsAnalytics.SendMainTeamScreenCloseButtonClicked();
            _eventDispatcher.DispatchSendLastSeenChatMessages();
        }

        /// <summary>
        /// The header receives the shown event first, then the team-created popup runs, and the
        /// tutorial runs only if the controller is still alive.
        /// </summary>
        private async void OnTeamPopupLoaded()
        {
            _teamHeaderController.DispatchBubblingEvent(MainScreenTeamPopupShownEvent.Default);

            await ShowTeamCreatedPopupAsync();
            if (IsControllerAlive)
            {
                await ShowTutorialAsync();
            }
        }

        /// <summary>
        /// Refetches the game cycle under the lock behind a spinner and replaces _model. A
        /// cancelled fetch or a dead controller returns early and skips the UI update.
        /// </summary>
        private async void OnTimerStopped()
        {
            using (await _semaphore.LockSafeAsync(StopToken))
            {
                using (var childViewContext = ViewContext.CreateChild())
                {
                    using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                    {
                        if (IsControllerDead)
                        {
                            return;
                        }

                        var getGameCycleResult = await _teamsCommunicationService.GetGameCycleAsync(childViewContext, StopToken);
                        if (getGameCycleResult.IsCancelled || IsControllerDead)
                        {
                            return;
                        }

                        _model = getGameCycleResult.Result;
                    }
                }
            }

            // Runs after the lock is released because UpdateGameCycleAsync may take the same
            // semaphore, and SemaphoreSlim cannot be entered twice by one holder.
            await UpdateGameCycleAsync();
        }

        /// <summary>
        /// With ready milestones, the button is disabled when locked ones remain and hidden
        /// otherwise, then the collect popup opens for the current cycle. With none ready, the
        /// claim tooltip is shown instead.
        /// </summary>
        private async void OnClaimAllClicked()
        {
            if (_model.HasReadyToCollectMilestones)
            {
                if (_model.HasLockedMilestones)
                {
                    _teamPopup.AnimateDisableClaimButton();
                }
                else
                {
                    _teamPopup.AnimateHideClaimButton();
                }

                using (await _semaphore.LockSafeAsync(StopToken))
                {
                    using (var childViewContext = ViewContext.CreateChild())
                    {
                        if (IsControllerDead)
                        {
                            return;
                        }

                        var openCollectPopupResult = await _openTeamsCollectMilestonesPopupCommand.ExecuteAsync(
                            this,
                            childViewContext,
                            cycleId: _model.Info.CycleId);
                        // When the collect popup is cancelled, the button comes back and no
                        // statuses change. If the controller died instead, execution falls through
                        // to the local update.
                        if (openCollectPopupResult.IsCancelled && IsControllerAlive)
                        {
                            _teamPopup.ShowClaimButton();
                            return;
                        }

                        // The query is lazy and runs in the foreach; statuses change only in
                        // memory, and no refetch follows.
                        var readyToCollectMilestones = _model.Milestones
                            .Where(x => x.Status == TeamGameCycleMilestoneStatus.ReadyToCollect);

                        foreach (var milestone in readyToCollectMilestones)
                        {
                            milestone.Status = TeamGameCycleMilestoneStatus.Collected;
                        }

                        // The detonator shown here is hidden again by OnCollectPopupIsAppearing
                        // when a current-cycle collect popup appears.
                        _teamPopup.ShowDetonator();
                    }
                }
            }
            else
            {
                _sharedGoalClaimTooltip.Show(_teamPopup.SharedGoalInfoTooltipPlaceholder);
            }
        }

        private void OnSharedGoalClicked()
        {
            // The progress tooltip is shown only before the goal is reached; after that, clicks do
            // nothing here.
            if (!_model.Info.IsSharedGoalReached)
            {
                _sharedGoalProgressTooltip.Show(_teamPopup.SharedGoalInfoTooltipPlaceholder);
            }
        }

        private void OnCollectPopupIsAppearing(bool isPreviousCycle)
        {
            // Previous-cycle collect popups leave the detonator alone; only current-cycle ones
            // hide it.
            if (!isPreviousCycle)
            {
                _teamPopup.HideDetonator();
            }
        }

        #endregion

        /// <summary>
        /// When requested, loads the create-team result popup and the team's big logo as one pair,
        /// then shows the popup with the team name and logo.
        /// </summary>
        private async Task ShowTeamCreatedPopupAsync()
        {
            if (!_parameters.ShowTeamCreatedPopup)
            {
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var resourcesLoadingResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                        () => _showPopupCommand.CreatePopupAsync<ICreateTeamResultView, Unit>(_pathResolver.GetCreateTeamResultViewPath(), childContext, StopToken),
                        () => _createResourceCommand.ExecuteAsync<RemoteResourceContentView>(
                            _teamManagementPathResolver.GetTeamBigLogoPath(_team.LogoId),
                            DownloadSettings.WithHighPriority,
                            StopToken),
                        StopToken);

                    // A failed or cancelled load cancels the whole controller, not just this
                    // popup.
                    if (resourcesLoadingResult.IsCancelled || IsControllerDead)
                    {
                        Cancel();
                        return;
                    }

                    // Both loaded views are disposed once ShowPopupAsync returns.
                    using (var popupView = resourcesLoadingResult.Result.Item1)
                    using (var logoView = resourcesLoadingResult.Result.Item2)
                    {
                        var showingBehavior = new TeamsShowingBehavior();
                        TeamsShowingBehaviorUtils.SetupTeamCreatedPopupShowingBehavior(showingBehavior);

                        popupView.SetupView(_team.Name, logoView);
                        await _showPopupCommand.ShowPopupAsync(popupView, childContext, StopToken, showingBehavior);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the producer so replayed events are not handled again. Reached milestones become
        /// ReadyToCollect, and the animation receives the updated ready flag, which becomes true
        /// whenever at least one milestone was promoted.
        /// </summary>
        private async void OnSharedGoalReached()
        {
            _eventProducer.SharedGoalReached.Clear();

            var goalReachedMilestones = _model.Milestones
                .Where(x => x.Status == TeamGameCycleMilestoneStatus.Reached);
            foreach (var milestone in goalReachedMilestones)
            {
                milestone.Status = TeamGameCycleMilestoneStatus.ReadyToCollect;
            }

            await _teamPopup.AnimateSharedGoalReachedAsync(_model.Info, _model.HasReadyToCollectMilestones);
        }

        /// <summary>
        /// Opening data: the game-cycle model and flags for showing the invite popup and the
        /// team-created popup at start.
        /// </summary>
        internal class Parameters
        {
            public readonly TeamGameCycleModel Model;
            public readonly bool IsOpenWithInvitePopup;
            public readonly bool ShowTeamCreatedPopup;

            public Parameters(TeamGameCycleModel model, bool isOpenWithInvitePopup, bool showTeamCreatedPopup)
            {
                Model = model;
                IsOpenWithInvitePopup = isOpenWithInvitePopup;
                ShowTeamCreatedPopup = showTeamCreatedPopup;
            }
        }
    }
}
