/*
 * Runs the team request center as a two-tab popup. OnInitialize creates the popup and picks its
 * layout and first tab from the team role and privacy. OnStart subscribes to tab clicks and shows
 * the popup until the controller stops or the teams close-popup token fires. If the controller is
 * still alive when the popup returns, it cancels. Each tab is a child controller that is built
 * into the popup content. Teams events either complete the controller with a navigation model or
 * cancel it.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Events;
using BB.Features.Teams.RequestsCenter.Tabs;
using BB.Features.Teams.RequestsCenter.Tabs.Invitations;
using BB.Features.Teams.RequestsCenter.Tabs.Requests;
using BB.Features.Teams.RequestsCenter.View;
using BB.UI.ShowingBehavior;

namespace BB.Features.Teams.RequestsCenter
{
    internal class TeamRequestsCenterController : MultiTabControllerWithResultBase<TeamRequestsCenterTabs,
        TeamNavigationModel>
    {
        /// <summary>
        /// IsInvitationTabFirst only takes effect for an admin of a private team; every other case
        /// opens on Invitations.
        /// </summary>
        public sealed class Parameters
        {
            public readonly TeamModel TeamModel;
            public bool IsInvitationTabFirst;

            public Parameters(TeamModel teamModel,
                bool isInvitationTabFirst)
            {
                TeamModel = teamModel;
                IsInvitationTabFirst = isInvitationTabFirst;
            }
        }

        private readonly Parameters _parameters;
        private readonly ITeamRequestsCenterViewFactory _centerViewFactory;
        private readonly IControllerFactory _controllerFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamNavigationCancellationTokenSourceProvider _navigationCancellationTokenSourceProvider;
        private readonly ITeamsAnalytics _teamsAnalytics;
        /// <summary>
        /// Created in OnInitialize; OnStart, OnStop, disposal and the tab builders all assume it
        /// has already been set.
        /// </summary>
        private ITeamRequestsCenterPopup _centerPopup;
        public TeamRequestsCenterController(
            Parameters parameters,
            ITeamRequestsCenterViewFactory centerViewFactory,
            IControllerFactory controllerFactory,
            IShowPopupCommand showPopupCommand,
            ITeamNavigationCancellationTokenSourceProvider navigationCancellationTokenSourceProvider,
            ITeamsAnalytics teamsAnalytics) : base(
            new TeamRequestsTabConfigurationsProvider())
        {
            _parameters = parameters;
            _centerViewFactory = centerViewFactory;
            _controllerFactory = controllerFactory;
            _showPopupCommand = showPopupCommand;
            _navigationCancellationTokenSourceProvider = navigationCancellationTokenSourceProvider;
            _teamsAnalytics = teamsAnalytics;
        }

        protected override void OnInitialize()
        {
            _centerPopup = _centerViewFactory.CreateTeamRequestsCenterPopup();
            // Example: an admin of a private team with the flag true starts on Invitations, and
            // with the flag false on Requests. A member, or an admin of a public team, gets the
            // member layout on Invitations whatever the flag says.
            if (_parameters.TeamModel.Role == TeamRole.Admin && _parameters.TeamModel.IsPrivate)
            {
                _centerPopup.SetAdminLayout();
                ActivateInitialTab(_parameters.IsInvitationTabFirst ? TeamRequestsCenterTabs.Invitations : TeamRequestsCenterTabs.Requests);
            }
            else
            {
                _centerPopup.SetMemberLayout();
                ActivateInitialTab(TeamRequestsCenterTabs.Invitations);
            }
        }

        /// <summary>
        /// Because this is async void, the base class regains control at the first await and does
        /// not wait for the popup to close.
        /// </summary>
        protected override async void OnStart()
        {
            _centerPopup.RequestsTabClicked += OnRequestsTabClicked;
            _centerPopup.InvitationsTabClicked += OnInvitationsTabClicked;

            // The linked token closes the popup when either the controller stops or the shared
            // close-popup source is cancelled; the linked source is disposed once showing ends.
            using (var linkedTokenSource = System.Threading.CancellationTokenSource.CreateLinkedTokenSource(
                StopToken,
                _navigationCancellationTokenSourceProvider.ClosePopupTokenSource.Token))
            {
                await _showPopupCommand.ShowPopupAsync(
                    _centerPopup,
                    ViewContext,
                    linkedTokenSource.Token,
                    new TeamsShowingBehavior());
            }

            // If an event already completed or cancelled the controller, nothing more is done. A
            // popup that closed on its own, with the controller still alive, ends in Cancel.
            if (IsControllerDead)
            {
                return;
            }

            Cancel();
        }

        /// <summary>
        /// Mirrors the subscriptions made in OnStart, so tab clicks after stopping no longer switch
        /// tabs; the popup itself is disposed later in OnDisposeInternal.
        /// </summary>
        protected override void OnStop()
        {
            _centerPopup.RequestsTabClicked -= OnRequestsTabClicked;
            _centerPopup.InvitationsTabClicked -= OnInvitationsTabClicked;
        }

        /// <summary>
        /// Called by the base for a tab key; any key other than Requests or Invitations throws
        /// ArgumentException.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(TeamRequestsCenterTabs centerTabKey, bool isInitial)
        {
            switch (centerTabKey)
            {
                case TeamRequestsCenterTabs.Requests:
                    return CreateRequestsBuilder();
                case TeamRequestsCenterTabs.Invitations:
                    return CreateInvitationsBuilder(_parameters.TeamModel);
            }

            throw new ArgumentException($"There is no correct tab for value {centerTabKey}");
        }

        protected override void OnDisposeInternal()
        {
            _centerPopup.Dispose();
        }

        /// <summary>
        /// Keeps the popup's selected-tab visuals in step with the active tab before the base does
        /// its own handling.
        /// </summary>
        protected override void OnTabActivated(TeamRequestsCenterTabs centerTabKey)
        {
            switch (centerTabKey)
            {
                case TeamRequestsCenterTabs.Requests:
                    _centerPopup.SelectRequestsTab();
                    break;
                case TeamRequestsCenterTabs.Invitations:
                    _centerPopup.SelectInvitationsTab();
                    break;
            }

            base.OnTabActivated(centerTabKey);
        }

        /// <summary>
        /// A navigation event completes with its model, TeamCloseInvitationPopupEvent cancels, and
        /// CloseTeamsPopupEvent completes with TeamNavigationModel.Close; true marks the event
        /// handled, and other events fall through to the base.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case TeamsNavigationEvent navigationEvent:
                    Close(navigationEvent.Navigation);
                    return true;
                case TeamCloseInvitationPopupEvent _:
                    OpenPrevious();
                    return true;
                case CloseTeamsPopupEvent _:
                    Close();
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// The invitations list gets the team model and renders into the popup's content canvas
        /// with this controller's view context.
        /// </summary>
        private IControllerBuilder CreateInvitationsBuilder(TeamModel teamModel)
        {
            var toCodeRequestParameters =
                new TeamInvitationsListController.Parameters(
                    teamModel);
            var createArgsBuilder = _controllerFactory
                .CreateEx<TeamInvitationsListController, TeamInvitationsListController.Parameters>(
                    toCodeRequestParameters)
                .WithContext(ViewContext)
                .WithCanvas(_centerPopup.Content);
            return createArgsBuilder;
        }

        /// <summary>
        /// The requests tab controller takes no parameters and shares the same canvas and context.
        /// </summary>
        private IControllerBuilder CreateRequestsBuilder()
        {
            var createArgsBuilder = _controllerFactory
                .CreateEx<TeamRequestsTabController>()
                .WithContext(ViewContext)
                .WithCanvas(_centerPopup.Content);
            return createArgsBuilder;
        }

        /// <summary>
        /// Analytics are sent for the Requests tab only; the table is cleared before activation so
        /// the previous tab's rows are not shown while the new tab loads.
        /// </summary>
        private async void OnRequestsTabClicked()
        {
            _teamsAnalytics.SendTeamRequestsTabClicked();
            _centerPopup.ClearTableData();
            await ActivateTabAsync(TeamRequestsCenterTabs.Requests);
        }

        private async void OnInvitationsTabClicked()
        {
            _centerPopup.ClearTableData();
            await ActivateTabAsync(TeamRequestsCenterTabs.Invitations);
        }

        /// <summary>
        /// Going back means cancelling without a result model.
        /// </summary>
        private void OpenPrevious()
        {
            Cancel();
        }

        private void Close()
        {
            Close(TeamNavigationModel.Close);
        }

        private void Close(TeamNavigationModel model)
        {
            Complete(model);
        }
    }
}
