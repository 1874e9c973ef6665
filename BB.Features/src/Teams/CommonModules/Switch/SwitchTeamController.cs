/*
 * Drives the switch confirmation popup and reports its button presses and its appearance to team
 * analytics. The popup is created in OnInitialize, then set up, subscribed and shown in OnStart,
 * unsubscribed in OnStop and disposed in OnDispose, so it must exist before any of the later
 * lifecycle calls. The controller's result is Unit.Nothing when the popup's show operation
 * completes, and the controller is cancelled otherwise.
 */
using BB.Assets;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.CommonModules.Switch.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.Teams.CommonModules.Switch
{
    internal class SwitchTeamController : ControllerWithResultBase
    {
        private readonly SwitchTeamViewModel _viewModel;
        private readonly ITeamsViewFactory _teamsViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ITeamsAnalytics _teamsAnalytics;

        private ISwitchTeamPopup _popup;

        public SwitchTeamController(SwitchTeamViewModel viewModel, ITeamsViewFactory teamsViewFactory,
            IShowPopupCommand showPopupCommand, ITeamsAnalytics teamsAnalytics)
        {
            _viewModel = viewModel;
            _teamsViewFactory = teamsViewFactory;
            _showPopupCommand = showPopupCommand;
            _teamsAnalytics = teamsAnalytics;
        }


        protected override void OnInitialize()
        {
            _popup = _teamsViewFactory.CreateSwitchTeamPopup();
        }

        protected override async void OnStart()
        {
            // Handlers are attached before the popup is shown, so the Appeared event raised during
            // showing is not missed.
            _popup.Setup(_viewModel);
            _popup.CancelClicked += OnCancelClicked;
            _popup.SwitchClicked += OnSwitchClicked;
            _popup.Appeared += OnAppeared;

            // A completed show result counts as confirmation; any other result cancels the
            // controller.
            var result = await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, new TeamsShowingBehavior());
            if (result.IsCompleted)
            {
                Complete(Unit.Nothing);
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            _popup.CancelClicked -= OnCancelClicked;
            _popup.SwitchClicked -= OnSwitchClicked;
            _popup.Appeared -= OnAppeared;
        }

        protected override void OnDispose()
        {
            _popup.Dispose();
        }

        /// <summary>
        /// Analytics names differ by variant: a private popup reports the cancel button, a public
        /// one the no button.
        /// </summary>
        private void OnCancelClicked()
        {
            if (_viewModel.IsPrivate)
            {
                _teamsAnalytics.SendSwitchTeamPrivateFlowCancelButtonClicked();
            }
            else
            {
                _teamsAnalytics.SendSwitchTeamPublicFlowNoButtonClicked();
            }
        }

        private void OnSwitchClicked()
        {
            if (_viewModel.IsPrivate)
            {
                _teamsAnalytics.SendSwitchTeamPrivateFlowAskAnywayButtonClicked();
            }
            else
            {
                _teamsAnalytics.SendSwitchTeamPublicFlowYesButtonClicked();
            }
        }

        /// <summary>
        /// Impressions are reported only for the public variant; a private popup sends nothing when
        /// it appears.
        /// </summary>
        private void OnAppeared()
        {
            if (_viewModel.IsPrivate == false)
            {
                _teamsAnalytics.SendSwitchTeamPublicFlowImpression();
            }
        }
    }
}
