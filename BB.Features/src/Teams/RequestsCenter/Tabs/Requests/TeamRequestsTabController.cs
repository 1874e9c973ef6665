/*
 * Runs a team's pending join requests tab. On start it loads the caller's team info, then that
 * team's pending requests, while a spinner is shown. It builds one row model per request and
 * passes the table to a view component. Accept and decline clicks from the component call the
 * communication service, using the invitation-based or the user-based call for each row, and
 * remove the row when the call completes. A tooltip created at initialization appears when the
 * team is full, whether that was known at load or reported by the accept call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Common.Views;
using BB.Features.Teams.RequestsCenter.Events;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.RequestsCenter.View;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using BB.MonosyneExt;
using Core;

namespace BB.Features.Teams.RequestsCenter.Tabs.Requests
{
    internal class TeamRequestsTabController : ControllerBase
    {
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly Func<AbstractNode, ITeamRequestsComponent> _teamRequestsComponentFactory;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;

        /// <summary>
        /// Set in OnStart from the team info call; its Id selects which pending requests to load,
        /// and its IsFull decides whether approve buttons start enabled.
        /// </summary>
        private TeamModel _teamModel;
        private ITeamRequestsComponent _teamRequestComponent;
        /// <summary>
        /// Stays null when the loaded list is empty, because SetPendingRequests returns before
        /// creating it.
        /// </summary>
        private TeamRequestsTableModel _requestsTableModel;
        private IAdminTeamIsFullTooltip _adminTeamIsFullTooltip;

        public TeamRequestsTabController(ITeamsCommunicationService teamsCommunicationService,
            IOverlayFactory overlayFactory,
            ITeamsAnalytics teamsAnalytics,
            ITeamsViewFactory teamsViewFactory,
            Func<AbstractNode, ITeamRequestsComponent> teamRequestsComponentFactory,
            ITeamsEventDispatcher teamsEventDispatcher)
        {
            _teamsCommunicationService = teamsCommunicationService;
            _overlayFactory = overlayFactory;
            _teamsAnalytics = teamsAnalytics;
            _teamsViewFactory = teamsViewFactory;
            _teamRequestsComponentFactory = teamRequestsComponentFactory;
            _teamsEventDispatcher = teamsEventDispatcher;
        }

        protected override void OnInitialize()
        {
            // A single tooltip instance is shared by every row and disposed in OnDispose.
            _adminTeamIsFullTooltip = _teamsViewFactory.CreateAdminTeamIsFullTooltip();
        }

        protected override async void OnStart()
        {
            // The component is built on the controller's Canvas before loading starts, so the
            // spinner can cover its LoadingContainer.
            _teamRequestComponent = _teamRequestsComponentFactory(Canvas);

            IOperationResult<TeamPendingRequestModel[]> pendingRequestsOperationResult;

            // Leaving these blocks, either after both calls or on an early return, hides the
            // spinner and ends the child context used by both requests.
            using (_overlayFactory.ShowSpinner(_teamRequestComponent.LoadingContainer))
            using (var childContext = ViewContext.CreateChild())
            {
                var teamInfoOperationResult =
                    await _teamsCommunicationService.GetMyTeamInfoAsync(StopToken, childContext);

                // If the controller died during the await or the call was cancelled, the popup is
                // closed through a bubbling event. The pending requests call cannot run anyway,
                // because it needs the team Id.
                if (IsControllerDead || teamInfoOperationResult.IsCancelled)
                {
                    DispatchBubblingEvent(new TeamCloseInvitationPopupEvent());
                    return;
                }

                _teamModel = teamInfoOperationResult.Result;

                pendingRequestsOperationResult =
                    await _teamsCommunicationService.GetPendingRequestsAsync(_teamModel.Id, childContext, StopToken);

                if (IsControllerDead || pendingRequestsOperationResult.IsCancelled)
                {
                    DispatchBubblingEvent(new TeamCloseInvitationPopupEvent());
                    return;
                }
            }

            // Runs after the using blocks, so the spinner is already gone when the rows appear.
            SetPendingRequests(pendingRequestsOperationResult.Result);

            // Handlers are attached only after the table is set, since the click paths rely on
            // _requestsTableModel. Early returns above never attach them.
            _teamRequestComponent.AcceptButtonClicked += OnAcceptButtonClicked;
            _teamRequestComponent.DeclineButtonClicked += OnDeclineButtonClicked;
        }

        protected override void OnStop()
        {
            // When OnStart returned early, removing handlers that were never added has no effect
            // on a C# event.
            _teamRequestComponent.AcceptButtonClicked -= OnAcceptButtonClicked;
            _teamRequestComponent.DeclineButtonClicked -= OnDeclineButtonClicked;
        }

        protected override void OnDispose()
        {
            _adminTeamIsFullTooltip.Dispose();
            // The component is created only in OnStart, so it is null if the controller never
            // started.
            _teamRequestComponent.DisposeIfNotNull();
        }

        private void SetPendingRequests(IReadOnlyList<TeamPendingRequestModel> models)
        {
            // An empty list shows the empty state without building a table model.
            if(models.Count == 0)
            {
                _teamRequestComponent.SetNoRequestsState();
                return;
            }

            // Fullness is read once at load and applies to every row. For example, with a full
            // team all rows get approve disabled, and clicking one shows the tooltip instead of
            // calling the server.
            var teamApproveButtonIsEnabled = !_teamModel.IsFull;
            
            var pendingRequests = new TeamRequestTemplateModel[models.Count];

            for (var i = 0; i < models.Count; i++)
                pendingRequests[i] = new TeamRequestTemplateModel(
                    models[i].UserId, 
                    models[i].Name, 
                    models[i].Avatar,
                    models[i].FrameId,
                    teamApproveButtonIsEnabled, 
                    models[i].IsRequestByInvite,
                    models[i].InvitationId);

            _requestsTableModel = new TeamRequestsTableModel(pendingRequests.ToList());
            _teamRequestComponent.SetData(_requestsTableModel);
        }

        private async void OnAcceptButtonClicked(TeamRequestTemplateModel model,
            ITeamRequestTemplateView template)
        {
            _teamsAnalytics.SendTeamRequestsApproveRequestClicked();

            // Analytics is sent before this check, so clicks on disabled rows are counted too.
            if (!model.IsEnableApprove)
            {
                ShowAdminTeamIsFullTooltip(template);
                return;
            }
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using(var childContext = ViewContext.CreateChild())
            {
                var joinTeamResult = await AcceptUserRequestAsync(model, childContext, StopToken);
                // Cancellation or a dead controller leaves the row in the table.
                if(IsControllerDead || joinTeamResult.IsCancelled)
                    return;
                
                // The server may report the team full even though the row was enabled at load. In
                // that case the tooltip is shown, all rows are disabled and the row stays.
                if (!HandleAllowedByCapacity(joinTeamResult.Result, template))
                {
                    _requestsTableModel.DisableRequests();
                    return;
                }

                RemoveItem(model);
            }
        }

        private async Task<IOperationResult<JoinTeamResult>> AcceptUserRequestAsync(TeamRequestTemplateModel model, 
            IViewContext viewContext,
            CancellationToken token)
        {
            // Rows that came from an invitation are resolved by InvitationId; all other rows are
            // resolved by UserId.
            if (model.IsRequestByInvite)
                return await _teamsCommunicationService.AcceptUserRequestByInvitationAsync(model.InvitationId, viewContext, token);

            return await _teamsCommunicationService.AcceptUserRequestAsync(model.UserId, viewContext, token);
        }

        private bool HandleAllowedByCapacity(JoinTeamResult joinTeamResult, ITeamRequestTemplateView template)
        {
            // Only TeamIsFull counts as a refusal. Any other JoinTeamResult returns true, and the
            // caller then removes the row.
            if (joinTeamResult == JoinTeamResult.TeamIsFull)
            {
                ShowAdminTeamIsFullTooltip(template);
                return false;
            }

            return true;
        }

        private void ShowAdminTeamIsFullTooltip(ITeamRequestTemplateView template)
        {
            // The tooltip is placed on the controller's canvas at the position given by the
            // clicked row's view.
            _adminTeamIsFullTooltip.Show(Canvas, template.TeamIsFullTooltipPosition);
        }

        private async void OnDeclineButtonClicked(TeamRequestTemplateModel model)
        {
            _teamsAnalytics.SendTeamRequestsDeclineRequestClicked();
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using(var childContext = ViewContext.CreateChild())
            {
                var operationResult = await DeclineUserRequestAsync(model, childContext, StopToken);
                // As with accept, cancellation or a dead controller keeps the row.
                if(IsControllerDead || operationResult.IsCancelled) 
                    return;

                RemoveItem(model);
            }
        }

        private async Task<IOperationResult> DeclineUserRequestAsync(TeamRequestTemplateModel model, 
            IViewContext viewContext,
            CancellationToken token)
        {
            if (model.IsRequestByInvite)
                return await _teamsCommunicationService.DeclineUserRequestByInvitationAsync(model.InvitationId, viewContext, token);

            return await _teamsCommunicationService.DeclineUserRequestAsync(model.UserId, viewContext, StopToken);
        }

        /// <summary>
        /// Removes the row from the model and pushes the whole table to the component again.
        /// </summary>
        private void RemoveItem(TeamRequestTemplateModel model)
        {
            _requestsTableModel.RemoveItem(model);
            _teamRequestComponent.SetData(_requestsTableModel);

            // Once the last row is gone, the tab switches to the empty state and the
            // RequestToTeamApproved badge indication is cleared by dispatching false.
            if (_requestsTableModel.RowsCount == 0)
            {
                _teamRequestComponent.SetNoRequestsState();
                _teamsEventDispatcher.DispatchTeamIndicationChanged(TeamBadgeIndicationType.RequestToTeamApproved, false);
            }
        }
    }
}
