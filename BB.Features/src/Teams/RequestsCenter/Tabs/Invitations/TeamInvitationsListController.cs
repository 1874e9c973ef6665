/*
 * Drives the invitations tab of the team requests center. On start it loads the player's team
 * status and invitations behind a spinner and turns each invitation into a row for the list
 * component. Only then does it subscribe to list clicks and to an outside cancel-invitation event.
 * Each click first scrolls its row into view, then routes to an info, cancel, leave, join or
 * switch flow that calls the communication service or a command under a spinner overlay. The
 * results either change the shared _dataModel in place or bubble a navigation or close event up to
 * the parent popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Commands;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.CommonModules.Leave;
using BB.Features.Teams.CommonModules.Switch;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.RequestsCenter.Events;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.RequestsCenter.View;
using BB.Features.Teams.TeamInfo;
using BB.Features.Views.Components;
using BB.UI.Controls;
using Core;
using Monosyne.Scene.V3;
using static BB.Features.Teams.Common.Models.TeamBadgeIndicationType;
using static BB.Features.Teams.Common.Models.TeamNavigationModel;

namespace BB.Features.Teams.RequestsCenter.Tabs.Invitations
{
    internal class TeamInvitationsListController : ControllerBase
    {
        /// <summary>
        /// The player's current team, passed in through Parameters. Its Id flags invitations to the
        /// same team, and its IsNewTeam chooses join or switch.
        /// </summary>
        private readonly TeamModel _teamModel;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly GameSession _gameSession;
        private readonly IOpenTeamInfoByInvitePopupCommand _openTeamInfoByInvitePopupCommand;
        private readonly IOpenLeaveTeamPopupCommand _openLeaveTeamPopupCommand;
        private readonly ISwitchByInvitationCommand _switchByInvitationCommand;

        private readonly IJoinByInvitationCommand _joinByInvitationCommand;
        private readonly Func<AbstractNode, ITeamInvitationsComponent> _teamInvitationsComponentFactory;
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;

        /// <summary>
        /// Created in OnStart from the Canvas node and disposed in OnDispose together with the two
        /// tooltips.
        /// </summary>
        private ITeamInvitationsComponent _teamInvitationsComponent;
        /// <summary>
        /// Both tooltips are created once in OnInitialize and reused for every join click that a
        /// level or capacity check blocks.
        /// </summary>
        private ITeamJoinLevelTooltip _joinLevelTooltip;
        private ITeamIsFullTooltip _teamIsFullTooltip;

        /// <summary>
        /// Replaced by each successful load. Later edits change this instance in place and hand it
        /// back to the component through SetData.
        /// </summary>
        private TeamInvitationsTableModel _dataModel;

        public TeamInvitationsListController(
            Parameters parameters,
            ITeamsCommunicationService teamsCommunicationService,
            GameSession gameSession,
            IOpenLeaveTeamPopupCommand openLeaveTeamPopupCommand,
            ISwitchByInvitationCommand switchByInvitationCommand,
            IJoinByInvitationCommand joinByInvitationCommand,
            ITeamsViewFactory teamsViewFactory,
            IOverlayFactory overlayFactory,
            Func<AbstractNode, ITeamInvitationsComponent> teamInvitationsComponentFactory,
            ITeamsAnalytics teamsAnalytics,
            ITeamsEventProducer teamsEventProducer,
            ITeamsEventDispatcher teamsEventDispatcher,
            IOpenTeamInfoByInvitePopupCommand openTeamInfoByInvitePopupCommand
        )
        {
            _teamModel = parameters.TeamModel;
            _teamsCommunicationService = teamsCommunicationService;
            _gameSession = gameSession;
            _openLeaveTeamPopupCommand = openLeaveTeamPopupCommand;
            _switchByInvitationCommand = switchByInvitationCommand;
            _joinByInvitationCommand = joinByInvitationCommand;
            _teamsViewFactory = teamsViewFactory;
            _overlayFactory = overlayFactory;
            _teamInvitationsComponentFactory = teamInvitationsComponentFactory;
            _teamsAnalytics = teamsAnalytics;
            _teamsEventProducer = teamsEventProducer;
            _teamsEventDispatcher = teamsEventDispatcher;
            _openTeamInfoByInvitePopupCommand = openTeamInfoByInvitePopupCommand;
        }

        protected override void OnInitialize()
        {
            _joinLevelTooltip = _teamsViewFactory.CreateJoinLevelTooltip();
            _teamIsFullTooltip = _teamsViewFactory.CreateTeamIsFullTooltip();
        }

        /// <summary>
        /// async void, so the base class does not wait for the load. A cancelled load closes the
        /// invitation popup and returns before any handler is attached. Subscribing only after the
        /// load means no handler that touches _dataModel can run while it is still unset.
        /// </summary>
        protected override async void OnStart()
        {
            _teamsAnalytics.SendTeamInvitationsImpression();

            // Created before the load because UpdateInvitationsAsync shows its spinner inside this
            // component's LoadingContainer.
            _teamInvitationsComponent = _teamInvitationsComponentFactory.Invoke(Canvas);
            var result = await UpdateInvitationsAsync();
            if (result.IsCancelled)
            {
                CloseInvitationPopup();
                return;
            }

            _teamsEventProducer.CancelInvitation += OnCancelInvitation;
            _teamInvitationsComponent.InvitationClicked += OnTeamButtonClicked;
            _teamInvitationsComponent.RemoveClicked += OnRemoveButtonClicked;
        }

        /// <summary>
        /// Detaches the same three handlers OnStart attached, so no click or cancel event reaches a
        /// stopped controller.
        /// </summary>
        protected override void OnStop()
        {
            _teamsEventProducer.CancelInvitation -= OnCancelInvitation;
            _teamInvitationsComponent.InvitationClicked -= OnTeamButtonClicked;
            _teamInvitationsComponent.RemoveClicked -= OnRemoveButtonClicked;
        }

        protected override void OnDispose()
        {
            _teamInvitationsComponent.Dispose();
            _joinLevelTooltip.Dispose();
            _teamIsFullTooltip.Dispose();
        }

        private void OnDataChanged(TeamInvitationsTableModel tableModel)
        {
            _teamInvitationsComponent.SetData(tableModel);
        }

        /// <summary>
        /// Raised by the teams event producer outside this tab. It drops the matching row by
        /// reference and redraws.
        /// </summary>
        private void OnCancelInvitation(TeamInvitationTemplateModel invitationModel)
        {
            RemoveItem(invitationModel);
        }

        /// <summary>
        /// Fetches the team status and then the invitations in that order, inside one child view
        /// context and one spinner. It returns Cancelled if either call is cancelled or the
        /// controller dies while waiting, and that makes OnStart close the popup.
        /// </summary>
        private async Task<IOperationResult> UpdateInvitationsAsync()
        {
            IOperationResult<TeamInvitationModel[]> invitationsResult;
            using (var viewContext = ViewContext.CreateChild())
            {
                // Both using blocks end before UpdateTemplateModels runs, so the spinner is gone
                // by the time the rows are drawn.
                using (_overlayFactory.ShowSpinner(_teamInvitationsComponent.LoadingContainer))
                {
                    // Only the cancellation of this status call is checked; its value is not used
                    // in this method.
                    var myTeamResult = await _teamsCommunicationService.GetMyTeamStatusAsync(viewContext, StopToken);
                    // Checked after each await because the controller can be stopped while a
                    // request is in flight. Touching the view after that would reach disposed
                    // objects.
                    if (IsControllerDead || myTeamResult.IsCancelled)
                    {
                        return OperationResult.Cancelled;
                    }

                    invitationsResult = await _teamsCommunicationService.GetInvitationsAsync(viewContext, StopToken);
                    if (IsControllerDead || invitationsResult.IsCancelled)
                    {
                        return OperationResult.Cancelled;
                    }
                }
            }

            UpdateTemplateModels(invitationsResult.Result);
            return OperationResult.Completed;
        }

        /// <summary>
        /// Rebuilds the whole table model from fresh data and pushes it to the component, which
        /// throws away any earlier row edits.
        /// </summary>
        private void UpdateTemplateModels(IReadOnlyList<TeamInvitationModel> invitations)
        {
            var templateModels = GetInvitationTemplateModels(invitations, _teamModel);
            _dataModel = new TeamInvitationsTableModel(templateModels);
            OnDataChanged(_dataModel);
        }

        /// <summary>
        /// Builds one row per invitation, in service order. Example: with my team id "t1" and
        /// invitations to "t1" and "t2", the first row gets isTheSameTeam true and the second
        /// false. Both rows get the player's current level from the session inventory.
        /// </summary>
        private List<TeamInvitationTemplateModel> GetInvitationTemplateModels(
            IReadOnlyList<TeamInvitationModel> invitations,
            TeamModel myTeamModel
        )
        {
            var invitationTemplates = new List<TeamInvitationTemplateModel>();
            foreach (var invitation in invitations)
            {
                var isTheSameTeam = myTeamModel.Id == invitation.TeamModel.Id;
                var teamModel = new TeamInfoModel(
                    invitation.TeamModel,
                    isTheSameTeam,
                    _gameSession.UserInventory.LevelInfo.Level
                );
                var invitationTemplate = new TeamInvitationTemplateModel(invitation, teamModel);
                invitationTemplates.Add(invitationTemplate);
            }

            return invitationTemplates;
        }

        /// <summary>
        /// Reports analytics, scrolls the row into view, then rejects the invitation on the server
        /// under a spinner overlay. The row leaves the list only after the server call completes
        /// while the controller is still alive.
        /// </summary>
        private async void OnRemoveButtonClicked(
            ITeamInvitationTemplateView template,
            TeamInvitationTemplateModel invitation
        )
        {
            _teamsAnalytics.SendTeamInvitationsRemoveInvitationClicked();
            // The scroll can take a frame or more, so the liveness check follows before any
            // further view work.
            await ScrollToItemAsync(template, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var childViewContext = ViewContext.CreateChild())
                {
                    var result = await _teamsCommunicationService.RejectUserInvitationAsync(
                        invitation.Invitation.InvitationId,
                        childViewContext,
                        StopToken
                    );

                    if (IsControllerAlive && result.IsCompleted)
                    {
                        _teamInvitationsComponent.RemoveInvitation(invitation);

                        // When the player's team is new and no invitations remain, this reports
                        // the ActiveInvitations indication as off.
                        if (_teamModel.IsNewTeam && _dataModel.Invitations.Count == 0)
                        {
                            _teamsEventDispatcher.DispatchTeamIndicationChanged(ActiveInvitations, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every click scrolls its row into view first, then branches on the action the row's
        /// button offers. Ask and Join share one flow, which decides later between a request and a
        /// direct join.
        /// </summary>
        private async void OnTeamButtonClicked(
            ITeamInvitationTemplateView template,
            TeamActionType actionType,
            TeamInvitationTemplateModel teamInvitation
        )
        {
            await ScrollToItemAsync(template, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            switch (actionType)
            {
                case TeamActionType.Info:
                    await HandleTeamClickedAsync(teamInvitation);
                    break;

                case TeamActionType.Cancel:
                    await HandleCancelClickedAsync(teamInvitation);
                    break;

                case TeamActionType.Leave:
                    await HandleLeaveClickedAsync(teamInvitation.Team);
                    break;

                case TeamActionType.Ask:
                case TeamActionType.Join:
                {
                    await HandleJoinClickedAsync(teamInvitation, template);
                    break;
                }

                // An unknown action throws. Because the handler is async void, the exception goes
                // to the synchronization context rather than to the component that raised the
                // click.
                default:
                    throw new ArgumentOutOfRangeException(nameof(actionType), actionType, null);
            }
        }

        /// <summary>
        /// Opens the team info popup for the invitation under a spinner overlay. Any navigation
        /// result other than Stay closes this tab by bubbling that result upward.
        /// </summary>
        private async Task HandleTeamClickedAsync(TeamInvitationTemplateModel teamInvitation)
        {
            _teamsAnalytics.SendTeamInvitationsTeamInfoClicked();

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var viewContext = ViewContext.CreateChild())
                {
                    var result = await _openTeamInfoByInvitePopupCommand.ExecuteAsync(this, viewContext, teamInvitation);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (result.IsCompleted && result.Result.Type != TeamNavigationType.Stay)
                    {
                        Close(result.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Withdraws the player's pending request for the invitation's team. On success it first
        /// resets every row for that team to not requested with role None, then removes the clicked
        /// row. A failed or cancelled call leaves the list unchanged.
        /// </summary>
        private async Task HandleCancelClickedAsync(TeamInvitationTemplateModel teamInvitation)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var invitationId = teamInvitation.Invitation.InvitationId;
                    var result = await _teamsCommunicationService.CancelRequestByInvitationAsync(
                        invitationId,
                        childContext,
                        StopToken
                    );
                    if (IsControllerDead || !result.IsCompleted)
                    {
                        return;
                    }

                    ChangeRequestsToTeam(teamInvitation.Team.Id, TeamRole.None, false);
                    RemoveItem(teamInvitation);
                }
            }
        }

        /// <summary>
        /// Edits the shared table model in place and hands it back to the component, so the list
        /// redraws without reloading from the server.
        /// </summary>
        private void RemoveItem(TeamInvitationTemplateModel teamInvitation)
        {
            _dataModel.Remove(teamInvitation);
            _teamInvitationsComponent.SetData(_dataModel);
        }

        /// <summary>
        /// Opens the leave-team popup with the team's name. Once that flow completes, a bubbling
        /// event closes the whole teams popup, not just this tab.
        /// </summary>
        private async Task HandleLeaveClickedAsync(TeamModel model)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var operationResult = await _openLeaveTeamPopupCommand.ExecuteAsync(model.Name, childContext, StopToken);
                    if (IsControllerDead)
                    {
                        return;
                    }

                    if (operationResult.IsCompleted)
                    {
                        CloseTeamsPopup();
                    }
                }
            }
        }

        /// <summary>
        /// Runs the level check and then the capacity check; the first one that fails shows its
        /// tooltip and stops the flow, so at most one tooltip appears. A new player team joins
        /// through the join command; any other team switches through the switch command.
        /// </summary>
        private async Task HandleJoinClickedAsync(TeamInvitationTemplateModel teamInvitation, ITeamInvitationTemplateView template)
        {
            // Sent before the checks, so attempts blocked by level or capacity are still counted.
            SendJoinAnalytics(teamInvitation.Team);
            if (!HandleAllowedByLevel(teamInvitation.Team, template)) return;
            if (!HandleAllowedByCapacity(teamInvitation.Team, template)) return;

            if (_teamModel.IsNewTeam)
            {
                await HandleJoinTeamAsync(teamInvitation);
            }
            else
            {
                await HandleSwitchTeamAsync(teamInvitation);
            }
        }

        /// <summary>
        /// Private teams count as an ask-to-join click and public teams as a join click.
        /// </summary>
        private void SendJoinAnalytics(TeamInfoModel model)
        {
            if (model.IsPrivate)
            {
                _teamsAnalytics.SendTeamInvitationsAskToJoinClicked();
            }
            else
            {
                _teamsAnalytics.SendTeamInvitationsJoinClicked();
            }
        }

        private bool HandleAllowedByLevel(TeamInfoModel model, ITeamInvitationTemplateView template)
        {
            if (model.IsAllowedByLevel) return true;
            
            // The tooltip is filled with the team's minimum join level before it is shown.
            _joinLevelTooltip.SetLevel(model.Restrictions.MinLevelToJoin);
            ShowTooltip(_joinLevelTooltip, template);
            return false;
        }

        private bool HandleAllowedByCapacity(TeamInfoModel model, ITeamInvitationTemplateView template)
        {
            if (model.CanJoin) return true;
            
            ShowTooltip(_teamIsFullTooltip, template);
            return false;
        }

        /// <summary>
        /// Scrolling stays disabled only while ShowInWorldPosition runs, since the using ends right
        /// after it, and the tooltip is placed at the row's TooltipPosition on the Canvas.
        /// </summary>
        private void ShowTooltip<T>(T tooltip, ITeamInvitationTemplateView template) where T : ITooltip
        {
            using (_teamInvitationsComponent.DisableScroll())
            {
                tooltip.ShowInWorldPosition(Canvas, template.TooltipPosition);
            }
        }

        /// <summary>
        /// A cancelled command or a dead controller stops the flow. Otherwise navigation runs first
        /// and then the row update for private teams.
        /// </summary>
        private async Task HandleJoinTeamAsync(TeamInvitationTemplateModel teamInvitation)
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                var teamId = teamInvitation.Team.Id;
                var invitationId = teamInvitation.Invitation.InvitationId;
                // JoinTeamResult.Joined on a private team only sends a request, so rows for that
                // team are marked Requested. A public join or a full team marks nothing.
                var result = await _joinByInvitationCommand.ExecuteAsync(invitationId, teamId, childViewContext, StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return;
                }

                // Any result other than Joined counts as not joined, so neither navigation nor row
                // changes happen.
                var isJoined = result.Result == JoinTeamResult.Joined;
                HandleJoinNavigation(teamInvitation.Team, isJoined);
                if (isJoined && teamInvitation.Team.IsPrivate)
                {
                    ChangeRequestsToTeam(teamInvitation.Team.Id, TeamRole.Requested, true);
                }
            }
        }

        /// <summary>
        /// Builds a switch request from the current team id and the target team's id, name and
        /// privacy, then runs it with this controller as the command's owner. Navigation depends
        /// only on whether the result is Joined.
        /// </summary>
        private async Task HandleSwitchTeamAsync(TeamInvitationTemplateModel teamInvitation)
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                var newTeam = teamInvitation.Team;
                var invitationId = teamInvitation.Invitation.InvitationId;
                var model = new SwitchTeamModel(_teamModel.Id, newTeam.Id, newTeam.Name, newTeam.IsPrivate);
                var result = await _switchByInvitationCommand.ExecuteAsync(model, invitationId, this, childViewContext);
                if (result.IsCancelled || IsControllerDead)
                {
                    return;
                }

                HandleSwitchNavigation(newTeam, result.Result == JoinTeamResult.Joined);
            }
        }

        /// <summary>
        /// Only a joined public team leads to the main team popup; every other case keeps this tab
        /// open.
        /// </summary>
        private void HandleJoinNavigation(TeamModel model, bool isJoined)
        {
            if (model.IsPublic && isJoined)
            {
                OpenMainTeamPopup();
            }
        }

        /// <summary>
        /// Not joined leaves the tab as it is. A public team navigates to the main popup. A private
        /// team turns the background sound state off and navigates back to the team request center.
        /// </summary>
        private void HandleSwitchNavigation(TeamModel model, bool isJoined)
        {
            if (!isJoined)
            {
                return;
            }
            else if (model.IsPublic)
            {
                OpenMainTeamPopup();
            }
            else
            {
                _teamsEventDispatcher.DispatchBackgroundSoundStateChanged(false);
                OpenTeamsInvitationsPopup();
            }
        }

        /// <summary>
        /// Holds BlockEvents and a spinner overlay only for the scroll. Both disposables are
        /// released when the scroll finishes, throws or is cancelled through the token.
        /// </summary>
        private async Task ScrollToItemAsync(IScrollableListComponentElement template, System.Threading.CancellationToken token)
        {
            using (_teamInvitationsComponent.BlockEvents())
            {
                using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
                {
                    await _teamInvitationsComponent.ScrollToAsync(template, token);
                }
            }
        }

        /// <summary>
        /// Both navigation helpers build a model with Create and bubble it through Close, so the
        /// parent decides which popup to open.
        /// </summary>
        private void OpenMainTeamPopup()
        {
            var model = Create(TeamNavigationType.MainPopup, false);
            Close(model);
        }

        private void OpenTeamsInvitationsPopup()
        {
            var model = Create(TeamNavigationType.TeamRequestCenter, false);
            Close(model);
        }

        /// <summary>
        /// Updates every row whose team id matches, not just the clicked one. For example, two
        /// invitations from different users to team "t2" both get the new role and flag. The whole
        /// model is then redrawn once.
        /// </summary>
        private void ChangeRequestsToTeam(string teamId, TeamRole role, bool isTeamRequested)
        {
            foreach (var item in _dataModel.Invitations.Where(x => x.Team.Id == teamId))
            {
                item.Invitation.IsTeamRequested = isTeamRequested;
                item.Team.Role = role;
            }

            OnDataChanged(_dataModel);
        }

        private void CloseTeamsPopup()
        {
            DispatchBubblingEvent(new CloseTeamsPopupEvent());
        }

        private void CloseInvitationPopup()
        {
            DispatchBubblingEvent(new TeamCloseInvitationPopupEvent());
        }

        /// <summary>
        /// Wraps the navigation model in a bubbling event, so any parent controller that handles
        /// TeamsNavigationEvent receives it.
        /// </summary>
        private void Close(TeamNavigationModel model)
        {
            DispatchBubblingEvent(new TeamsNavigationEvent(model));
        }

        /// <summary>
        /// Carries the player's current team into the constructor, which keeps it in _teamModel.
        /// </summary>
        internal class Parameters
        {
            public readonly TeamModel TeamModel;

            public Parameters(TeamModel teamModel)
            {
                TeamModel = teamModel;
            }
        }
    }
}
