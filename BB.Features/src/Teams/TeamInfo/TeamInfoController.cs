/*
 * Runs the team-info popup from start to close. On start it builds a TeamInfoModel from the viewed
 * team, the player's own team and the player's level, shows the view, and awaits the popup. When
 * the popup ends, the controller completes with the popup's navigation result or is cancelled. The
 * button handlers call commands or the command processor and usually close the view with a
 * navigation target: the join popup, the main popup or the request center. Team events change the
 * shared ViewTeamModel in Parameters and rebuild the view. OnInitialize creates the view and
 * tooltips, OnStart subscribes the handlers, OnStop unsubscribes them and OnDispose releases the
 * view and tooltips.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.Leave;
using BB.Features.Teams.CommonModules.MemberTooltip;
using BB.Features.Teams.CommonModules.MemberTooltip.Models;
using BB.Features.Teams.TeamInfo.Commands;
using BB.Features.Teams.TeamInfo.Views;
using BB.Features.Teams.TeamManagement;
using BB.UI;
using BB.UI.Controls;
using Core;
using Ioc;
using Monosyne;

namespace BB.Features.Teams.TeamInfo
{
    /// <summary>
    /// The controller's result is the TeamNavigationModel that OnStart receives from the popup
    /// command. Callers use it to decide which team screen to open next.
    /// </summary>
    internal class TeamInfoController : ControllerWithResultBase<TeamNavigationModel>
    {
        /// <summary>
        /// ViewTeamModel is shared mutable state: the event handlers overwrite its Members,
        /// ViewedTeam and Role, and each UpdateView reads them again.
        /// </summary>
        public class Parameters
        {
            public readonly ViewTeamModel ViewTeamModel;
            public readonly ITeamInfoCommandProcessor TeamInfoCommandProcessor;

            public Parameters(
                ViewTeamModel viewTeamModel, ITeamInfoCommandProcessor teamInfoCommandProcessor)
            {
                this.ViewTeamModel = viewTeamModel;
                this.TeamInfoCommandProcessor = teamInfoCommandProcessor;
            }

            /// <summary>
            /// This is evaluated on every read, so it follows a ViewedTeam replaced by
            /// OnTeamOperationCompleted. It is passed to the member tooltip.
            /// </summary>
            public bool IsCurrentTeam => this.ViewTeamModel.ViewedTeam.Id == this.ViewTeamModel.MyTeam.TeamId;
        }

        private readonly Parameters _parameters;
        private readonly IUiFactory _uiFactory;
        private readonly ITeamInfoPathResolver _teamInfoPathResolver;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly GameSession _gameSession;
        private readonly IOpenTeamManagementPopupCommand _openTeamManagementPopup;
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly IOpenLeaveTeamPopupCommand _openLeaveTeamPopupCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
        private readonly ITeamsAnalytics _teamsAnalytics;

        /// <summary>
        /// UpdateTeamInfo rebuilds this on every UpdateView. The join handlers read
        /// IsAllowedByLevel and CanJoin from it, so they see the latest team state.
        /// </summary>
        private TeamInfoModel _info;
        private ITeamInfoView _view;
        private ITeamJoinLevelTooltip _teamJoinLevelTooltip;
        private ITeamIsFullTooltip _teamIsFullTooltip;

        public TeamInfoController(
            Parameters parameters, IUiFactory uiFactory,
            ITeamInfoPathResolver teamInfoPathResolver, IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory,
            GameSession gameSession, IOpenTeamManagementPopupCommand openTeamManagementPopup, ITeamsEventProducer teamsEventProducer,
            ITeamsViewFactory teamsViewFactory, IOpenLeaveTeamPopupCommand openLeaveTeamPopupCommand, ICreateControllerCommand createControllerCommand, 
            ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider, ITeamsAnalytics teamsAnalytics)
        {
            _parameters = parameters;
            _uiFactory = uiFactory;
            _teamInfoPathResolver = teamInfoPathResolver;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _gameSession = gameSession;
            _openTeamManagementPopup = openTeamManagementPopup;
            _teamsEventProducer = teamsEventProducer;
            _teamsViewFactory = teamsViewFactory;
            _openLeaveTeamPopupCommand = openLeaveTeamPopupCommand;
            _createControllerCommand = createControllerCommand;
            _navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
            _teamsAnalytics = teamsAnalytics;
        }

        protected override void OnInitialize()
        {
            // The view and both tooltips are created once here. OnStart, OnStop and OnDispose use
            // them without null checks, so this step must run before those.
            _view = _uiFactory.Create<ITeamInfoView>(_teamInfoPathResolver.GetTeamInfoPopupPath(), true);
            _teamJoinLevelTooltip = _teamsViewFactory.CreateJoinLevelTooltip();
            _teamIsFullTooltip = _teamsViewFactory.CreateTeamIsFullTooltip();
        }

        /// <summary>
        /// This is async void, so the outcome is reported only through the final Complete or Cancel
        /// call, not through a returned task.
        /// </summary>
        protected override async void OnStart()
        {
            // UpdateView must run first because it creates _info, which the tooltip level is read
            // from on the next line.
            UpdateView();
            _teamJoinLevelTooltip.SetLevel(_info.Restrictions.MinLevelToJoin);

            _view.OnJoinClicked += OnJoinClicked;
            _view.OnAskToJoinClicked += OnAskToJoinClicked;
            _view.OnLeaveClicked += OnLeaveClicked;
            _view.OnEditClicked += OnEditClicked;
            _view.OnCancelClicked += OnCancelClicked;
            _view.OnMemberClicked += OnMemberClicked;

            // These are subscribed before the popup is shown, so team changes made while it is
            // open refresh the view.
            _teamsEventProducer.TeamStatusUpdated += OnTeamStatusUpdated;
            _teamsEventProducer.TeamOperationCompleted += OnTeamOperationCompleted;
            _teamsEventProducer.RemoveUserFromTeam += OnRemoveUser;

            OperationResult<TeamNavigationModel> operationResult;
            // The linked token cancels the popup when either the controller stops or the
            // navigation close-popup source fires. It is disposed as soon as the await returns.
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                       StopToken, _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
            {
                SendImpressionForAdmin();
                operationResult =
                    await _showPopupCommand.ShowPopupAsync(
                        _view, ViewContext, linkedTokenSource.Token, new TeamsShowingBehavior());
            }

            // The controller may have died during the await. In that case it is cancelled instead
            // of completed, even if the popup returned a result.
            if (IsControllerDead || operationResult.IsCancelled)
            {
                Cancel();
            }
            else
            {
                Complete(operationResult.Result);
            }
        }

        protected override void OnStop()
        {
            _view.OnJoinClicked -= OnJoinClicked;
            _view.OnAskToJoinClicked -= OnAskToJoinClicked;
            _view.OnLeaveClicked -= OnLeaveClicked;
            _view.OnEditClicked -= OnEditClicked;
            _view.OnCancelClicked -= OnCancelClicked;
            _view.OnMemberClicked -= OnMemberClicked;

            _teamsEventProducer.TeamStatusUpdated -= OnTeamStatusUpdated;
            _teamsEventProducer.TeamOperationCompleted -= OnTeamOperationCompleted;
            _teamsEventProducer.RemoveUserFromTeam -= OnRemoveUser;
        }

        protected override void OnDispose()
        {
            _view.Dispose();
            _teamJoinLevelTooltip.Dispose();
            _teamIsFullTooltip.Dispose();
        }

        /// <summary>
        /// Every member with the matching id is filtered out, and the count drops by one. For
        /// example, five members minus "u2" leaves four in the array, and MembersCount goes from 5
        /// to 4.
        /// </summary>
        private void OnRemoveUser(string userId)
        {
            _parameters.ViewTeamModel.Members =
                _parameters.ViewTeamModel.Members.Where(x => x.UserId != userId).ToArray();
            // The viewed team is lowered, so later rebuilds of _info keep the new count.
            _parameters.ViewTeamModel.ViewedTeam.MembersCount--;
            UpdateView();
        }

        private void OnTeamStatusUpdated(TeamChangedEventType eventType, string teamId)
        {
            // Only CancelRequest events are handled. Resetting the role to None makes the rebuilt
            // _info show the team with no pending request.
            if (eventType == TeamChangedEventType.CancelRequest)
            {
                _parameters.ViewTeamModel.ViewedTeam.Role = TeamRole.None;
                UpdateView();
            }
        }

        /// <summary>
        /// The whole viewed team is replaced by the event's model, whatever the operation type was,
        /// and then the view is rebuilt.
        /// </summary>
        private void OnTeamOperationCompleted(TeamOperationEventType _, TeamModel teamModel)
        {
            _parameters.ViewTeamModel.ViewedTeam = teamModel;
            UpdateView();
        }

        private async void OnEditClicked()
        {
            // The child context is disposed only after the management popup's task finishes.
            using (var viewContext = ViewContext.CreateChild())
            {
                await _openTeamManagementPopup.ExecuteAsync(this, viewContext, StopToken);
            }
        }

        private async void OnLeaveClicked()
        {
            // Analytics are sent before the popup opens. The spinner overlay and child context
            // stay alive until the leave popup returns.
            SendLeaveAnalytics();
            using (_overlayFactory.Show(Canvas, OverlaySettings.SpinnerOverlay))
            using (var childContext = ViewContext.CreateChild())
            {
                var teamInfo = await _openLeaveTeamPopupCommand.ExecuteAsync(
                    _parameters.ViewTeamModel.ViewedTeam.Name, childContext, StopToken);

                // The view is closed to the join popup only when the leave completed and the
                // controller still lives. Otherwise the info popup stays open.
                if (teamInfo.IsCompleted && IsControllerAlive)
                {
                    _view.DoClose(TeamNavigationModel.Create(TeamNavigationType.JoinPopup));
                }
            }
        }

        /// <summary>
        /// The level gate is checked before capacity, and each failure shows its own tooltip at the
        /// view's TooltipPosition and stops. A player who already has a team takes the switch path;
        /// anyone else takes the plain join path.
        /// </summary>
        private async void OnJoinClicked()
        {
            _teamsAnalytics.SendTeamInfoJoinClicked();
            if (!_info.IsAllowedByLevel)
            {
                _teamJoinLevelTooltip.ShowInPosition(Canvas, _view.TooltipPosition);
                return;
            }

            if (!_info.CanJoin)
            {
                _teamIsFullTooltip.ShowInPosition(Canvas, _view.TooltipPosition);
                return;
            }

            if (_parameters.ViewTeamModel.MyTeam.HasTeam)
            {
                await HandleSwitchToPublicTeamAsync();
            }
            else
            {
                await HandleJoinToPublicTeamAsync();
            }
        }

        /// <summary>
        /// Unlike OnJoinClicked, only the level gate is checked here; CanJoin is not checked before
        /// sending the request.
        /// </summary>
        private async void OnAskToJoinClicked()
        {
            _teamsAnalytics.SendTeamInfoAskToJoinClicked();
            if (!_info.IsAllowedByLevel)
            {
                _teamJoinLevelTooltip.ShowInPosition(Canvas, _view.TooltipPosition);
                return;
            }

            // Status updates are ignored while the request runs. They are resubscribed only when
            // the request is cancelled, because every other live outcome closes the view.
            _teamsEventProducer.TeamStatusUpdated -= OnTeamStatusUpdated;
            IOperationResult result;
            if (_parameters.ViewTeamModel.MyTeam.HasTeam)
            {
                result = await SwitchTeamAsync(isPrivate: true);
            }
            else
            {
                using (var childViewContext = ViewContext.CreateChild())
                {
                    result = await _parameters.TeamInfoCommandProcessor.JoinTeamAsync(childViewContext, StopToken);
                }
            }

            if (IsControllerDead)
            {
                return;
            }

            if (result.IsCancelled)
            {
                _teamsEventProducer.TeamStatusUpdated += OnTeamStatusUpdated;
                return;
            }

            // Any result that is not cancelled sends the user to the request center, whatever its
            // value.
            _view.DoClose(TeamNavigationModel.Create(TeamNavigationType.TeamRequestCenter));
        }

        private async void OnCancelClicked()
        {
            using (_overlayFactory.Show(Canvas, OverlaySettings.SpinnerOverlay))
            using (var viewContext = ViewContext.CreateChild())
            {
                var result = await _parameters.TeamInfoCommandProcessor.CancelRequestAsync(
                    viewContext, StopToken);
                // The popup is cancelled only when the cancel-request command completes. Otherwise
                // it stays open with the spinner removed.
                if (result.IsCompleted)
                {
                    _view.Cancel();
                }
            }
        }

        private void OnMemberClicked(ITeamMemberTemplateView view, TeamMemberModel model)
        {
            ShowTeamMemberTooltip(view, model);
        }

        /// <summary>
        /// Every event handler goes through here: _info is rebuilt first, then it and the current
        /// member list are pushed to the view.
        /// </summary>
        private void UpdateView()
        {
            UpdateTeamInfo();
            _view.SetupView(_info);
            _view.SetupFriends(_parameters.ViewTeamModel.Members);
        }

        /// <summary>
        /// isPrivate is true when called from ask-to-join and false when called from the public
        /// join path.
        /// </summary>
        private async Task<IOperationResult<JoinTeamResult>> SwitchTeamAsync(bool isPrivate)
        {
            using (var viewContext = ViewContext.CreateChild())
            {
                return await _parameters.TeamInfoCommandProcessor.SwitchTeamAsync(
                    isPrivate, this, viewContext, StopToken);
            }
        }

        private void UpdateTeamInfo()
        {
            TeamModel teamModel = _parameters.ViewTeamModel.ViewedTeam;
            MyTeamInfo myTeamInfo = _parameters.ViewTeamModel.MyTeam;
            // The level is read from the game session on each rebuild, so the join gates use the
            // player's level at the time of the latest update.
            _info = new TeamInfoModel(teamModel, teamModel.Id == myTeamInfo.TeamId, _gameSession.UserInventory.LevelInfo.Level);
        }
        
        private async Task HandleSwitchToPublicTeamAsync()
        {
            _teamsEventProducer.TeamStatusUpdated -= OnTeamStatusUpdated;
            IOperationResult<JoinTeamResult> joinResult = await SwitchTeamAsync(isPrivate: false);
            if (IsControllerDead)
            {
                return;
            }

            if (joinResult.IsCancelled)
            {
                _teamsEventProducer.TeamStatusUpdated += OnTeamStatusUpdated;
                return;
            }

            // Full goes back to the join popup, Left cancels the popup, and Joined opens the main
            // popup. Any other value throws, and that exception surfaces from the async void
            // OnJoinClicked that awaited this.
            switch (joinResult.Result)
            {
                case JoinTeamResult.Full:
                    _view.DoClose(TeamNavigationModel.Create(TeamNavigationType.JoinPopup));
                    break;
                case JoinTeamResult.Left:
                    _view.Cancel();
                    break;
                case JoinTeamResult.Joined:
                    _view.DoClose(TeamNavigationModel.Create(TeamNavigationType.MainPopup));
                    break;
                default:
                    throw new ArgumentOutOfRangeException($"Cannot handle result {joinResult.Result}");
            }
        }

        private async Task HandleJoinToPublicTeamAsync()
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                // The unsubscribe happens before the await, so status events raised during the
                // join do not rebuild the view.
                _teamsEventProducer.TeamStatusUpdated -= OnTeamStatusUpdated;
                IOperationResult<JoinTeamResult> joinResult = await _parameters.TeamInfoCommandProcessor.JoinTeamAsync(
                    childViewContext, StopToken);
                if (IsControllerDead)
                {
                    return;
                }

                if (joinResult.IsCancelled)
                {
                    _teamsEventProducer.TeamStatusUpdated += OnTeamStatusUpdated;
                    return;
                }

                // Only Full returns to the join popup. Every other result, Joined included, goes
                // to the request center.
                _view.DoClose(TeamNavigationModel.Create(joinResult.Result == JoinTeamResult.Full
                    ? TeamNavigationType.JoinPopup
                    : TeamNavigationType.TeamRequestCenter));
            }
        }
        
        /// <summary>
        /// Which analytics event is sent depends on whether the player is an admin of their own
        /// team.
        /// </summary>
        private async void ShowTeamMemberTooltip(ITeamMemberTemplateView view, TeamMemberModel model)
        {
            if (_parameters.ViewTeamModel.MyTeam.IsAdmin)
            {
                _teamsAnalytics.SendTeamInfoAdminMemberInfoClicked();
            }
            else
            {
                _teamsAnalytics.SendTeamMemberProfileClicked();
            }
            
            // View events stay blocked through the scroll and for as long as the tooltip
            // controller's task runs. The scroll finishes before GetTemplatePosition, so the
            // position is read after the template has been scrolled to.
            using (_view.BlockEvents())
            {
                await _view.ScrollToAsync(view, StopToken);

                if (IsControllerDead)
                {
                    return;
                }

                TeamMemberTooltipTemplatePosition templatePosition = _view.GetTemplatePosition(view);
                var controllerParameters = new TeamMemberTooltipController.Parameters(
                    _parameters.ViewTeamModel.ViewedTeam, view.TooltipPlaceholder, templatePosition, model.UserId, _parameters.IsCurrentTeam);

                using(var childContext = ViewContext.CreateChild())
                {
                    // The tooltip controller gets default(CancellationToken) rather than
                    // StopToken, so stopping this controller does not cancel it through this
                    // argument. It is parented to this controller and placed in _view.Content with
                    // an invisible overlay.
                    await _createControllerCommand.CreateAndAddControllerAsync<TeamMemberTooltipController, TeamMemberTooltipController.Parameters, Unit>(
                        this, controllerParameters, null, null, childContext, _view.Content,
                        null, default(CancellationToken), OverlaySettings.InvisibleOverlay);
                }
            }
        }

        private void SendLeaveAnalytics()
        {
            if (_parameters.ViewTeamModel.MyTeam.IsAdmin)
            {
                _teamsAnalytics.SendTeamInfoAdminLeaveButtonClicked();
            }
            else
            {
                _teamsAnalytics.SendTeamInfoMemberLeaveButtonClicked();
            }
        }

        /// <summary>
        /// Only admins get this impression, and it is sent just before the popup is shown.
        /// </summary>
        private void SendImpressionForAdmin()
        {
            if (_parameters.ViewTeamModel.MyTeam.IsAdmin)
            {
                _teamsAnalytics.SendTeamInfoScreenAdminOpenedImpression();
            }
        }
    }
}
