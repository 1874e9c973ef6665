/*
 * Runs the join-team popup from creation to its navigation result. OnInitialize builds the view
 * from the resolved path and fills in the creation cost. OnStart subscribes the handlers and the
 * kicked-event replay, starts loading the badge indications without waiting, and then awaits the
 * popup until it closes. That wait also ends if the controller stops or the shared close-popup
 * source is cancelled, and a cancelled result cancels the controller, while any other result
 * completes it. The Create and Find handlers, and the requests-center handler, each open a child
 * flow in a child view context, and a non-cancelled child result closes this popup with that
 * model.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Find;
using BB.Features.Teams.RequestsCenter;
using BB.Features.Teams.TeamManagement;
using BB.UI;
using Monosyne;
using Monosyne.Scene.V3;
using Core;

namespace BB.Features.Teams.Join
{
    internal class JoinTeamPopupController : ControllerWithResultBase<TeamNavigationModel>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IJoinTeamPathResolver _pathResolver;
        private readonly ITeamsEventProducer _teamsEventProducer;
        private readonly ITeamsCommunicationService _teamsCommunicationService;
        private readonly IOpenTeamRequestCenterCommand _openTeamRequestCenterCommand;
        private readonly TeamCostModel _costModel;
        private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
        private readonly ITeamsAnalytics _teamsAnalytics;
        private readonly ITeamsEventDispatcher _teamsEventDispatcher;
        private readonly IOpenFindTeamPopupCommand _openFindTeamPopupCommand;
        private readonly IOpenTeamManagementPopupCommand _openTeamManagementPopupCommand;
        /// <summary>
        /// Assigned in OnInitialize. OnStart, OnStop and OnDispose all use it, so they depend on
        /// OnInitialize having run first.
        /// </summary>
        private IJoinTeamPopup _popup;

        public JoinTeamPopupController(
            TeamCostModel costModel,
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            IJoinTeamPathResolver pathResolver,
            ITeamsEventProducer teamsEventProducer,
            ITeamsCommunicationService teamsCommunicationService,
            IOpenTeamRequestCenterCommand openTeamRequestCenterCommand,
            ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
            ITeamsAnalytics teamsAnalytics,
            ITeamsEventDispatcher teamsEventDispatcher,
            IOpenFindTeamPopupCommand openFindTeamPopupCommand,
            IOpenTeamManagementPopupCommand openTeamManagementPopupCommand)
        {
            _costModel = costModel;
            _uiFactory = uiFactory;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _teamsEventProducer = teamsEventProducer;
            _teamsCommunicationService = teamsCommunicationService;
            _openTeamRequestCenterCommand = openTeamRequestCenterCommand;
            _navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
            _teamsAnalytics = teamsAnalytics;
            _teamsEventDispatcher = teamsEventDispatcher;
            _openFindTeamPopupCommand = openFindTeamPopupCommand;
            _openTeamManagementPopupCommand = openTeamManagementPopupCommand;
        }

        protected override void OnInitialize()
        {
            _popup = _uiFactory.Create<IJoinTeamPopup>(_pathResolver.GetJoinTeamPopupPath());
            _popup.Setup(_costModel);
        }

        /// <summary>
        /// The handlers are attached before the popup is shown, and OnStop detaches exactly the
        /// same four.
        /// </summary>
        protected override async void OnStart()
        {
            _popup.CreateClicked += OnCreateClicked;
            _popup.FindClicked += OnFindClicked;
            _popup.TeamRequestsCenterClicked += OnTeamRequestsCenterClicked;
            _popup.Closed += OnActivelyClosed;

            // Subscribing with replay lets a kick already recorded in the source reach
            // OnKickedFromTeam. That handler clears the source after use.
            _teamsEventProducer.KickedEventSource.SubscribeWithReplay(OnKickedFromTeam);
            
            // This call is not awaited, so the indications load while the popup is showing. The
            // first refresh is allowed to show the tooltip.
            UpdateView(true);

            OperationResult<TeamNavigationModel> result;
            // The linked source cancels when either the controller's StopToken or the
            // navigation-wide close-popup source cancels. The using block disposes it once the
            // show finishes.
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
                StopToken, _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
            {
                result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, linkedTokenSource.Token,
                    new TeamsShowingBehavior());
            }

            // The shown popup's outcome becomes this controller's outcome: a cancellation becomes
            // Cancel, and any other result is passed to Complete unchanged.
            if (result.IsCancelled)
            {
                Cancel();
            }
            else
            {
                Complete(result.Result);
            }
        }

        protected override void OnStop()
        {
            _teamsEventProducer.KickedEventSource.Unsubscribe(OnKickedFromTeam);
            
            _popup.CreateClicked -= OnCreateClicked;
            _popup.FindClicked -= OnFindClicked;
            _popup.TeamRequestsCenterClicked -= OnTeamRequestsCenterClicked;
            _popup.Closed -= OnActivelyClosed;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        /// <summary>
        /// The guard after the await matters because the controller may have stopped while the
        /// request ran. Example: with ActiveInvitations true and hasNotificationTooltip false, only
        /// the red dot is shown. With ActiveInvitations false, the dot is hidden and the tooltip
        /// flag is ignored.
        /// </summary>
        private async void UpdateView(bool hasNotificationTooltip)
        {
            IOperationResult<Dictionary<TeamBadgeIndicationType, bool>> result =
                await _teamsCommunicationService.GetTeamIndicationsAsync(StopToken);

            if (IsControllerDead || result.IsCancelled)
            {
                return;
            }

            if (result.Result[TeamBadgeIndicationType.ActiveInvitations])
            {
                _popup.ShowNotificationRedDot();
                if (hasNotificationTooltip)
                {
                    _popup.ShowNotificationTooltip();
                }
            }
            else
            {
                _popup.HideNotificationRedDot();
            }
        }
        
        /// <summary>
        /// Analytics are sent before the child popup opens. The child context lives only for the
        /// await, and if the child is cancelled or this controller dies, this popup stays as it is.
        /// </summary>
        private async void OnCreateClicked()
        {
            _teamsAnalytics.SendJoinTeamPopupCreateButtonClicked();
            using (var viewContext = ViewContext.CreateChild())
            {
                var result = await _openTeamManagementPopupCommand.ExecuteAsync(this, viewContext, StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return;
                }

                ClosePopup(result.Result);
            }
        }

        /// <summary>
        /// Works like OnCreateClicked, except that it opens the find-team flow. A result from that
        /// flow closes this popup with its navigation model.
        /// </summary>
        private async void OnFindClicked()
        {
            _teamsAnalytics.SendJoinTeamPopupFindButtonClicked();
            using (var viewContext = ViewContext.CreateChild())
            {
                var result = await _openFindTeamPopupCommand.ExecuteAsync(this, viewContext, StopToken);
                if (IsControllerDead || result.IsCancelled)
                {
                    return;
                }

                ClosePopup(result.Result);
            }
        }

        /// <summary>
        /// Passes TeamModel.None and false to the requests center. If that flow is cancelled, the
        /// indications are read again so the red dot matches what is current on return, and the
        /// tooltip is not shown again.
        /// </summary>
        private async void OnTeamRequestsCenterClicked()
        {
            _teamsAnalytics.SendJoinTeamPopupInvitationsClicked();
            
            using (var childContext = ViewContext.CreateChild())
            {
                IOperationResult<TeamNavigationModel> result = await _openTeamRequestCenterCommand.ExecuteAsync(
                    this, TeamModel.None, childContext, false);
                if (result.IsCancelled)
                {
                    UpdateView(false);
                    return;
                }

                ClosePopup(result.Result);
            }
        }

        /// <summary>
        /// Only sends analytics, because the popup itself does the closing.
        /// </summary>
        private void OnActivelyClosed()
        {
            _teamsAnalytics.SendJoinTeamPopupClosed();
        }

        /// <summary>
        /// The model given to DoClose is the navigation result the popup closes with.
        /// </summary>
        private void ClosePopup(TeamNavigationModel teamNavigationModel)
        {
            _popup.DoClose(teamNavigationModel);
        }

        /// <summary>
        /// Order of steps: show the kicked view, clear the source so the same kick is not replayed,
        /// report it as viewed through the dispatcher, and then tell the server about it under a
        /// child view context.
        /// </summary>
        private async void OnKickedFromTeam(TeamEventModel teamEvent)
        {
            _popup.SetKickedView(teamEvent.TeamName);
            _teamsEventProducer.KickedEventSource.Clear();
            _teamsEventDispatcher.DispatchKickedEventViewed(teamEvent);
            
            using (var childContext = ViewContext.CreateChild())
            {
                await _teamsCommunicationService.ViewEventNotificationAsync(teamEvent.Id, childContext, StopToken);
            }
        }
    }
}
