/*
 * Drives the team screen header. It builds the header view and a team-is-full tooltip from the
 * factory, adds the view to Canvas and listens to its buttons, then asks the communication service
 * for badge indications to show or hide the requests red dot. The invite button is enabled only
 * when the team is not full; pressing it on a full team shows the full-team tooltip at the invite
 * button's world position instead of bubbling an invite event. The request center and the context
 * menu are opened in child view contexts through commands, and a TeamPopupShownEvent arriving from
 * below shows the active-requests tooltip when its conditions hold.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.MainTeamHeader.Views;
using BB.Features.Teams.MainTeamScreen.Events;
using BB.Features.Teams.RequestsCenter;
using BB.UI.Controls;
using Core;
using Monosyne;
using Monosyne.Events;

namespace BB.Features.Teams.MainTeamHeader
{
    public sealed class TeamHeaderController : ControllerBase
    {
        private readonly TeamModel _model;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ITeamHeaderViewFactory _teamHeaderViewFactory;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOpenTeamRequestCenterCommand _openTeamRequestCenterCommand;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;

        private ITeamHeaderView _view;
        private ITeamIsFullHeaderTooltip _teamIsFullTooltip;
        /// <summary>
        /// Becomes true once the indications report active requests and is read only by
        /// ShowRequestsTooltip.
        /// </summary>
        private bool _hasActiveRequests = false;
        
        public TeamHeaderController(TeamModel model, ICreateControllerCommand createControllerCommand, 
            ITeamHeaderViewFactory teamHeaderViewFactory, ITeamsCommunicationService teamsCommunicationService, 
            IOpenTeamRequestCenterCommand openTeamRequestCenterCommand, ITeamsAnalytics teamsAnalytics,
            ITeamsEventDispatcher teamsEventDispatcher)
        {
            _model = model;
            _createControllerCommand = createControllerCommand;
            _teamHeaderViewFactory = teamHeaderViewFactory;
            _teamsCommunicationService = teamsCommunicationService;
            _openTeamRequestCenterCommand = openTeamRequestCenterCommand;
            _teamsAnalytics = teamsAnalytics;
            _teamsEventDispatcher = teamsEventDispatcher;
        }

        /// <summary>
        /// Reads the view, so it is valid only after OnInitialize has created it.
        /// </summary>
        public Vector2D RulePosition => _view.InviteButtonTooltipPosition;

        protected override void OnInitialize()
        {
            _view = _teamHeaderViewFactory.GetTeamHeaderView(_model);
            _teamIsFullTooltip = _teamHeaderViewFactory.GetTeamIsFullTooltip();
        }

        /// <summary>
        /// async void: attaching the view and subscribing happen synchronously, and only the
        /// indication request continues after the first await.
        /// </summary>
        protected override async void OnStart()
        {
            Canvas.AddChild(_view);
            _view.InviteClicked += OnInviteClicked;
            _view.TeamRequestsCenterClicked += OnTeamRequestsCenterClicked;
            _view.ContextMenuClicked += OnContextMenuButtonClicked;
            _view.TeamInfoClicked += OnTeamInfoClicked;
            await UpdateViewAsync();
        }

        private void ShowRequestsTooltip()
        {
            // All three must hold. For example, a private team that is not full and has active
            // requests shows the tooltip, while the same team shows nothing once it is full.
            if (_hasActiveRequests && _model.IsPrivate && !_model.IsFull)
            {
                _view.ShowActiveRequestsTooltip();
            }
        }

        protected override void OnStop()
        {
            _view.InviteClicked -= OnInviteClicked;
            _view.TeamRequestsCenterClicked -= OnTeamRequestsCenterClicked;
            _view.ContextMenuClicked -= OnContextMenuButtonClicked;
            _view.TeamInfoClicked -= OnTeamInfoClicked;
            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
            _teamIsFullTooltip.Dispose();
        }
        
        protected override bool HandleEvent(IEvent e)
        {
            // Consumes this event by returning true; every other event goes to the base handler.
            if (e is TeamPopupShownEvent)
            {
                ShowRequestsTooltip();
                return true;
            }
            return base.HandleEvent(e);
        }

        private async Task UpdateViewAsync()
        {
            UpdateInviteButton();
            await UpdateRequestCenterIndicatorAsync();
        }

        private async Task UpdateRequestCenterIndicatorAsync()
        {
            // The request receives StopToken. A cancelled result, or a controller that died while
            // waiting, ends the update without touching the view.
            IOperationResult<Dictionary<TeamBadgeIndicationType, bool>> result = await _teamsCommunicationService.GetTeamIndicationsAsync(StopToken);

            if (IsControllerDead || result.IsCancelled)
            {
                return;
            }

            // Indexes the dictionary directly, so the result must contain the ActiveRequests key.
            if (result.Result[TeamBadgeIndicationType.ActiveRequests])
            {
                _view.ShowNotificationRedDot();
                _hasActiveRequests = true;
            }
            else
            {
                _view.HideNotificationRedDot();
            }
        }

        private void UpdateInviteButton()
        {
            if (_model.IsFull)
            {
                _view.DisableInviteButton();
            }
            else
            {
                _view.EnableInviteButton();
            }
        }

        private void OnInviteClicked()
        {
            _teamsAnalytics.SendMainTeamScreenInviteButtonClicked();
            if (!_model.IsFull)
            {
                DispatchBubblingEvent(new TeamInviteFriendsButtonClickedEvent());
            }
            else
            {
                _teamIsFullTooltip.ShowInWorldPosition(Canvas, _view.InviteButtonTooltipPosition);
            }
        }
        
        private void OnTeamInfoClicked()
        {
            _teamsAnalytics.SendMainTeamScreenContextMenuTeamInfoButtonClicked();
            DispatchBubblingEvent(new TeamInfoButtonClickedEvent());
        }

        private async void OnTeamRequestsCenterClicked()
        {
            _teamsAnalytics.SendMainTeamScreenRequestCenterButtonClicked();
            _teamsEventDispatcher.DispatchSendLastSeenChatMessages();
            // The child context is disposed when this block exits, which is after the command's
            // task has finished.
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                var result =
                    await _openTeamRequestCenterCommand.ExecuteAsync(this, _model, childContext, openInvitationsTab: false);

                if (IsControllerDead)
                {
                    return;
                }

                // Runs on every return from the command while the controller is alive, whether the
                // center was cancelled or not.
                _teamsEventDispatcher.DispatchUpdateMessagesHistoryChat();
                // On cancel the header re-reads the invite state and indications instead of
                // navigating. Otherwise the command's result is bubbled to parents as a navigation
                // target.
                if (result.IsCancelled)
                {
                    await UpdateViewAsync();
                    return;
                }

                DispatchBubblingEvent(new TeamsNavigationEvent(result.Result));
            }
        }
        
        private async void OnContextMenuButtonClicked()
        {
            _teamsAnalytics.SendMainTeamScreenContextMenuButtonClicked();
            using (IViewContext childContext = ViewContext.CreateChild())
            {
                // Awaits until the tooltip controller completes, so the child context stays alive
                // for as long as the menu is open.
                await _createControllerCommand.CreateAndAddControllerAsync<TeamHeaderContextMenuTooltipController, Unit>(this, null, null, childContext, _view.ContextMenuTooltipPlaceholder);
            }
        }
    }
}
