/*
 * Runs a golden pantry confirmation popup for one chef session. Subclasses supply the popup, and
 * this base shows it, listens for its two click events, stores the chosen result, closes the popup
 * and reports the exact button to analytics. The popup is created in OnInitialize, shown and then
 * subscribed in OnStart, unsubscribed in OnStop and disposed in OnDispose, so Popup is set before
 * the other lifecycle methods use it.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Domain.Sessions;
using BB.Logging;
using Monosyne;

namespace BB.Features.Chef.Popup.GoldenPantry.Confirmation
{
    internal abstract class GoldenPantryConfirmationPopupControllerBase<TPopup> : ControllerWithResultBase<GoldenPantryPopupConfirmationResult>
        where TPopup : IGoldenPantryConfirmationPopup
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChefAnalytics _chefAnalytics;

        protected readonly ChefSession Session;

        /// <summary>
        /// Called once from OnInitialize, and its result is kept in Popup for the rest of the
        /// lifecycle.
        /// </summary>
        protected abstract TPopup CreatePopup();

        protected TPopup Popup { get; private set; }

        protected GoldenPantryConfirmationPopupControllerBase(
            IShowPopupCommand showPopupCommand, 
            IChefAnalytics chefAnalytics,
            ChefSession session)
        {
            _showPopupCommand = showPopupCommand;
            _chefAnalytics = chefAnalytics;
            Session = session;
        }

        /// <summary>
        /// The click handlers set this to ChangePicks or Confirmed before closing the popup, and
        /// subclasses can read it.
        /// </summary>
        protected GoldenPantryPopupConfirmationResult ConfirmationResult { get; set; }

        protected override void OnInitialize()
        {
            Popup = CreatePopup();
        }

        protected override async void OnStart()
        {
            // The click handlers are attached only after the awaited show call returns.
            await _showPopupCommand.ShowPopupAsync(Popup, ViewContext, StopToken);

            Popup.ConfirmedClicked += OnConfirmedClicked;
            Popup.ChangePicksClicked += OnChangePicksClicked;
        }

        protected override void OnStop()
        {
            Popup.ConfirmedClicked -= OnConfirmedClicked;
            Popup.ChangePicksClicked -= OnChangePicksClicked;
        }

        protected override void OnDispose()
        {
            Popup.Dispose();
        }

        private void OnChangePicksClicked(GoldenPantryClickEvent clickEvent)
        {
            // The result is stored before DoClose, so it is already set while the popup closes.
            ConfirmationResult = GoldenPantryPopupConfirmationResult.ChangePicks;
            Popup.DoClose(Unit.Nothing);
            SendClickEvent(clickEvent);
        }

        private void OnConfirmedClicked(GoldenPantryClickEvent clickEvent)
        {
            ConfirmationResult = GoldenPantryPopupConfirmationResult.Confirmed;
            Popup.DoClose(Unit.Nothing);
            SendClickEvent(clickEvent);
        }

        private void SendClickEvent(GoldenPantryClickEvent clickEvent)
        {
            // Each click event maps to one analytics call tagged with the session id, and any
            // value without a case sends nothing.
            switch (clickEvent)
            {
                case GoldenPantryClickEvent.PickLaterLastQuestion:
                    _chefAnalytics.SendChefPantryPassPickLaterLastQuestionButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.PickNowLastQuestion:
                    _chefAnalytics.SendChefPantryPassPickNowLastQuestionButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.PickMoreLater:
                    _chefAnalytics.SendChefPantryPassPickMoreLaterButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.PickMoreNow:
                    _chefAnalytics.SendChefPantryPassPickMoreNowButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.ChangePicks:
                    _chefAnalytics.SendChefPantryPassChangePicksButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.PickNow:
                    _chefAnalytics.SendChefPantryPassPickNowButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.PickLater:
                    _chefAnalytics.SendChefPantryPassPickLaterButtonClicked(Session.Id);
                    break;
                case GoldenPantryClickEvent.Confirmed:
                    _chefAnalytics.SendChefPantryPassConfirmationPopupGreatButtonClicked(Session.Id);
                    break;
            }
        }
    }
}
