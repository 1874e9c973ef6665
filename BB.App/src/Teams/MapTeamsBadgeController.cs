/*
 * Shows the teams badge on the map. On start it downloads the badge view, then loads team info and
 * badge indications in parallel, and only then subscribes to team and feature-lock events, adds
 * the view to the canvas and raises BadgeReady. A click either goes to the locked-badge handler or
 * runs a pre-opening step under a spinner before dispatching a navigation event. The pre-opening
 * step shows the private-team-approved popup or fetches missing team info. The handlers share
 * _teamModel, _teamEventModel and the indication dictionary, and UpdateIndicationsView decides
 * which label state the view shows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;
using BB.Features.Teams.TeamManagement;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Utils;
using Core;
using Monosyne.Components;

namespace BB.App.Teams
{
    internal class MapTeamsBadgeController : ControllerBase
    {
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly ITeamManagementPathResolver _teamsPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly ITeamsSettings _teamsSettings;
        private readonly ITutorialFacade _tutorialFacade;
        private readonly ITeamsFeatureStateHolder _teamsFeatureStateHolder;
        private readonly IShowJoinToPrivateTeamApprovedPopupCommand _showJoinToPrivateTeamApprovedPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamsLockedBadgeClickHandler _lockedBadgeClickHandler;

        private Views.IMapTeamsBadgeView _badgeView;
        private TeamModel _teamModel;
        private TeamEventModel _teamEventModel;
        private System.Collections.Generic.Dictionary<TeamBadgeIndicationType, bool> _indicationStates;
        private bool _isIndicationActive;

        public MapTeamsBadgeController(ITeamManagementPathResolver teamsPathResolver, ITeamsCommunicationService teamsCommunicationService,
            ITeamsEventProducer teamsEventProducer, ICreateResourceCommand createResourceCommand, ITeamsSettings teamsSettings,
            ITutorialFacade tutorialFacade, ITeamsFeatureStateHolder teamsFeatureStateHolder,
            IShowJoinToPrivateTeamApprovedPopupCommand showJoinToPrivateTeamApprovedPopupCommand, IOverlayFactory overlayFactory,
            ITeamsAnalytics teamsAnalytics, ITeamsLockedBadgeClickHandler lockedBadgeClickHandler)
        {
            _teamsPathResolver = teamsPathResolver;
            _createResourceCommand = createResourceCommand;
            _teamsCommunicationService = teamsCommunicationService;
            _teamsEventProducer = teamsEventProducer;
            _teamsSettings = teamsSettings;
            _tutorialFacade = tutorialFacade;
            _teamsFeatureStateHolder = teamsFeatureStateHolder;
            _showJoinToPrivateTeamApprovedPopupCommand = showJoinToPrivateTeamApprovedPopupCommand;
            _overlayFactory = overlayFactory;
            _teamsAnalytics = teamsAnalytics;
            _lockedBadgeClickHandler = lockedBadgeClickHandler;
        }

        public override bool HasFastInitialization => true;

        /// <inheritdoc/>
        protected override void OnInitialize()
        {
        }

        /// <inheritdoc/>
        protected override async void OnStart()
        {
            // If the download was cancelled or the controller died meanwhile, any completed result
            // is disposed and nothing is subscribed, so OnStop later sees a null _badgeView.
            var operation = await _createResourceCommand.ExecuteAsync<Views.IMapTeamsBadgeView>(_teamsPathResolver.GetTeamBadgePath(), DownloadSettings.Default, StopToken);
            if (operation.IsCancelled || IsControllerDead)
            {
                operation.DisposeIfCompleted();
                return;
            }

            _badgeView = operation.Result;
            // _badgeView must be assigned before this line because both tasks write to the view.
            // UpdateIndicationsAsync also waits for the logo to load, and UpdateViewAsync's
            // SetupView call ends that wait.
            await Task.WhenAll(UpdateViewAsync(), UpdateIndicationsAsync());
            // The view was never added to the canvas, so it is disposed here and the field is
            // cleared.
            if (IsControllerDead)
            {
                _badgeView.Dispose();
                _badgeView = null;
                return;
            }

            // Subscribing only after both loads have run means handlers that touch _badgeView or
            // _indicationStates never see them unset.
            _badgeView.Clicked += OnBadgeClicked;
            _teamsEventProducer.TeamStatusUpdated += OnTeamStatusUpdated;
            _teamsEventProducer.TeamOperationCompleted += OnTeamOperationCompleted;
            _teamsEventProducer.LockedBadgeClicked += OnLockedBadgeClicked;
            _teamsFeatureStateHolder.Unlocking += OnUnlocking;
            _teamsFeatureStateHolder.Unlocked += OnUnlocked;
            _teamsEventProducer.KickedEventSource.Subscribe(OnKickedEvent);
            // Unlike the other sources this one uses SubscribeWithReplay.
            // CleanPrivateTeamApprovedEventAsync clears the source once the notification has been
            // viewed.
            _teamsEventProducer.PrivateTeamRequestApprovedEventSource.SubscribeWithReplay(OnPrivateTeamApprovedEvent);
            _teamsEventProducer.PrivateTeamRequestViewedEventSource.Subscribe(OnPrivateTeamViewedEvent);
            _teamsEventProducer.TeamIndicationChanged += OnTeamIndicationChanged;

            // The view joins the canvas last, and only then is BadgeReady raised.
            Canvas.AddChild(_badgeView);
            _teamsEventProducer.BadgeReady.Raise();
        }

        /// <inheritdoc/>
        protected override void OnStop()
        {
            // A null view means OnStart ended early, so there are no handlers to remove.
            if (_badgeView != null)
            {
                _badgeView.Clicked -= OnBadgeClicked;
                _teamsEventProducer.TeamStatusUpdated -= OnTeamStatusUpdated;
                _teamsEventProducer.TeamOperationCompleted -= OnTeamOperationCompleted;
                _teamsEventProducer.LockedBadgeClicked -= OnLockedBadgeClicked;
                _teamsFeatureStateHolder.Unlocking -= OnUnlocking;
                _teamsFeatureStateHolder.Unlocked -= OnUnlocked;
                _teamsEventProducer.KickedEventSource.Unsubscribe(OnKickedEvent);
                _teamsEventProducer.PrivateTeamRequestApprovedEventSource.Unsubscribe(OnPrivateTeamApprovedEvent);
                _teamsEventProducer.PrivateTeamRequestViewedEventSource.Unsubscribe(OnPrivateTeamViewedEvent);
                _teamsEventProducer.TeamIndicationChanged -= OnTeamIndicationChanged;
                _teamsEventProducer.BadgeReady.Clear();
                // The view is detached from the canvas, not disposed.
                Canvas.RemoveChild(_badgeView, ComponentRemoveMode.Detach);
            }
        }

        /// <inheritdoc/>
        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Analytics are sent on every click. When unlocked, the first click completes the
        /// ClickOnTeamBadge tutorial step. After that, UpdateIndicationsView no longer shows the
        /// "new" label and falls through to the indication check instead.
        /// </summary>
        private async void OnBadgeClicked()
        {
            _teamsAnalytics.SendTeamBadgeClicked();
            if (_teamsFeatureStateHolder.IsLocked)
            {
                await _lockedBadgeClickHandler.HandleAsync(ViewContext, StopToken);
            }
            else
            {
                if (!_tutorialFacade.IsStepCompleted(TutorialStepId.ClickOnTeamBadge))
                {
                    _tutorialFacade.CompleteStep(TutorialStepId.ClickOnTeamBadge);
                    _badgeView.HideBadgeIndications();
                    UpdateIndicationsView();
                }

                // Navigation happens only if the pre-opening step was not cancelled and the
                // controller is still alive. HandleNavigation relies on the _teamModel that this
                // step may have set.
                var preOpeningOperation = await HandlePreOpeningAsync();
                if (preOpeningOperation.IsCancelled || IsControllerDead)
                {
                    return;
                }

                HandleNavigation();
            }
        }

        private void OnLockedBadgeClicked()
        {
            _badgeView.ShowLockedTooltip();
        }

        /// <summary>
        /// SetUnlocked is called on the holder only after the unlocking animation task finishes.
        /// </summary>
        private async void OnUnlocking()
        {
            await _badgeView.SetUnlockingAsync();
            _teamsFeatureStateHolder.SetUnlocked();
        }

        /// <summary>
        /// Resets the team to an empty model once the feature unlocks.
        /// </summary>
        private void OnUnlocked()
        {
            _badgeView.SetUnlocked();
            _badgeView.ShowNewBadge();
            _teamModel = new TeamModel();
        }

        /// <summary>
        /// On failure the previous _teamModel and logo are kept. At start that leaves _teamModel
        /// null, which HandlePreOpeningAsync covers by fetching again through SetTeamInfoAsync.
        /// </summary>
        private async Task UpdateViewAsync()
        {
            var operation = await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken);
            if (operation.IsCompleted)
            {
                _teamModel = operation.Result;
                UpdateLogo();
            }
        }

        /// <summary>
        /// Left clears the team locally without a request, Changed and Joined refetch it, and other
        /// event types change nothing here. For every event type the indications are reloaded if
        /// the controller is still alive.
        /// </summary>
        private async void OnTeamStatusUpdated(TeamChangedEventType eventType, string _)
        {
            switch (eventType)
            {
                case TeamChangedEventType.Left:
                    _teamModel = new TeamModel();
                    UpdateLogo();
                    break;
                case TeamChangedEventType.Changed:
                case TeamChangedEventType.Joined:
                    await UpdateViewAsync();
                    break;
            }

            if (IsControllerAlive)
            {
                await UpdateIndicationsAsync();
            }
        }

        private void OnTeamOperationCompleted(TeamOperationEventType _, TeamModel teamModel)
        {
            _teamModel = teamModel;
            UpdateLogo();
        }

        /// <summary>
        /// Requires a non-null _teamModel. An empty LogoId makes the view show its default logo and
        /// end the logo wait immediately.
        /// </summary>
        private void UpdateLogo()
        {
            _badgeView.SetupView(_teamsPathResolver.GetTeamLogoPath(_teamModel.LogoId));
        }

        /// <summary>
        /// A model with IsNewTeam set leads to the join-team screen, and otherwise to the main
        /// teams screen.
        /// </summary>
        private void HandleNavigation()
        {
            DispatchBubblingEvent(_teamModel.IsNewTeam
                ? new TeamsNavigationEvent(TeamNavigationModel.Create(TeamNavigationType.JoinTeam))
                : new TeamsNavigationEvent(TeamNavigationModel.CreateMain(true)));
        }

        /// <summary>
        /// Marks the notification as viewed on the server inside a child view context. On success
        /// it drops the pending event and clears the replayed source, so the next click skips the
        /// popup. On cancellation or controller death it returns Cancelled and keeps
        /// _teamEventModel.
        /// </summary>
        private async Task<IOperationResult> CleanPrivateTeamApprovedEventAsync()
        {
            using (var context = ViewContext.CreateChild())
            {
                var result = await _teamsCommunicationService.ViewEventNotificationAsync(_teamEventModel.Id, context, StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return OperationResult.Cancelled;
                }

                _teamEventModel = null;
                _teamsEventProducer.PrivateTeamRequestApprovedEventSource.Clear();
                return result;
            }
        }

        private void OnKickedEvent(TeamEventModel eventModel)
        {
            _teamModel = new TeamModel();
            UpdateLogo();
        }

        /// <summary>
        /// Stores the approval for the next click and turns the MemberInvitation indication on
        /// before refetching team info. _indicationStates is already set here, since subscription
        /// happens after UpdateIndicationsAsync.
        /// </summary>
        private async void OnPrivateTeamApprovedEvent(TeamEventModel eventModel)
        {
            _teamEventModel = eventModel;
            _indicationStates[TeamBadgeIndicationType.MemberInvitation] = true;
            UpdateIndicationsView();
            await UpdateViewAsync();
        }

        /// <summary>
        /// If the same approval event is reported as viewed, the pending event is dropped so the
        /// next click does not show the popup.
        /// </summary>
        private void OnPrivateTeamViewedEvent(TeamEventModel teamEventModel)
        {
            if (_teamEventModel != null
                && _teamEventModel.Id == teamEventModel.Id)
            {
                _teamEventModel = null;
            }
        }

        /// <summary>
        /// The spinner overlay stays up for the whole step. A pending approval event takes
        /// precedence, and team info is fetched only if it was never loaded. Otherwise the result
        /// is Completed at once.
        /// </summary>
        private async Task<IOperationResult> HandlePreOpeningAsync()
        {
            IOperationResult result = OperationResult.Completed;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                if (_teamEventModel != null)
                {
                    result = await HandleJoinToPrivateTeamEventAsync();
                }
                else if (_teamModel == null)
                {
                    result = await SetTeamInfoAsync();
                }
            }

            return result;
        }

        /// <summary>
        /// The team is refetched first. The popup is shown only if the fetched team has a non-empty
        /// Id, but the notification is marked viewed in either case.
        /// </summary>
        private async Task<IOperationResult> HandleJoinToPrivateTeamEventAsync()
        {
            var operation = await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken, ViewContext);
            if (operation.IsCancelled || IsControllerDead)
            {
                return OperationResult.Cancelled;
            }

            _teamModel = operation.Result;
            if (!_teamModel.Id.IsNullOrEmpty())
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    await _showJoinToPrivateTeamApprovedPopupCommand.ExecuteAsync(this, _teamEventModel.TeamName, _teamEventModel.TeamAvatarId, childContext, StopToken);
                    if (IsControllerDead)
                    {
                        return OperationResult.Cancelled;
                    }

                    // Turns the MemberInvitation indication off through the same path used by
                    // external indication changes.
                    OnTeamIndicationChanged(TeamBadgeIndicationType.MemberInvitation, false);
                }
            }

            return await CleanPrivateTeamApprovedEventAsync();
        }

        /// <summary>
        /// A cancelled fetch is returned as-is and leaves _teamModel untouched, so the caller's
        /// IsCancelled check stops navigation.
        /// </summary>
        private async Task<IOperationResult> SetTeamInfoAsync()
        {
            var operation = await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken, ViewContext);
            if (operation.IsCancelled)
            {
                return operation;
            }

            _teamModel = operation.Result;
            UpdateLogo();
            return operation;
        }

        /// <summary>
        /// A failed request yields an empty dictionary, so no indication is shown. The label is
        /// applied only after the logo has loaded, and only if the controller is alive before and
        /// after that wait.
        /// </summary>
        private async Task UpdateIndicationsAsync()
        {
            var operation = await _teamsCommunicationService.GetTeamIndicationsAsync(StopToken);
            _indicationStates = operation.IsCompleted
                ? operation.Result
                : new System.Collections.Generic.Dictionary<TeamBadgeIndicationType, bool>();
            if (IsControllerAlive)
            {
                await _badgeView.WaitForLogoViewLoadAsync(StopToken);
                if (IsControllerAlive)
                {
                    UpdateIndicationsView();
                }
            }
        }

        /// <summary>
        /// The indexer adds the key if it is missing, so unknown indication types are accepted.
        /// </summary>
        private void OnTeamIndicationChanged(TeamBadgeIndicationType type, bool state)
        {
            _indicationStates[type] = state;
            UpdateIndicationsView();
        }

        /// <summary>
        /// Order of precedence: a locked feature shows the lock with its unlock level; a pending
        /// tutorial step shows "new"; otherwise the indication label follows the state of the
        /// dictionary.
        /// </summary>
        private void UpdateIndicationsView()
        {
            if (_teamsFeatureStateHolder.IsLocked)
            {
                _badgeView.SetLocked(_teamsSettings.UnlockLevel);
                return;
            }

            _badgeView.SetUnlocked();
            if (!_tutorialFacade.IsStepCompleted(TutorialStepId.ClickOnTeamBadge))
            {
                _badgeView.ShowNewBadge();
                return;
            }

            // The view changes only when the any-true result differs from the last applied state.
            // For example, with {MemberInvitation: true} and _isIndicationActive false, the flag
            // flips to true and the amount label is shown. A later change to false flips it back
            // and hides the label.
            if (_indicationStates.Values.Any(x => x) != _isIndicationActive)
            {
                _isIndicationActive = !_isIndicationActive;
                if (_isIndicationActive)
                {
                    _badgeView.SetActiveBadgeIndication();
                }
                else
                {
                    _badgeView.HideBadgeIndications();
                }
            }
        }
    }
}
