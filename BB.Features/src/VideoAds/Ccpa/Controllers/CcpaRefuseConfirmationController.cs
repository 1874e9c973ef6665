/*
 * Runs the refuse-confirmation popup. The popup is created on initialize and its two button events
 * are hooked on start. The controller completes when a button is handled or when the popup display
 * call returns. Confirming records analytics, then sends accepted = false under a spinner overlay
 * and completes after the request. Cancelling records analytics and completes at once. The
 * handlers are unhooked on stop, and the popup is disposed with the controller.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.VideoAds.Ccpa.Analytics;
using BB.Features.VideoAds.Ccpa.Common;
using BB.Features.VideoAds.Ccpa.Communication;
using BB.Features.VideoAds.Ccpa.Views;
using Monosyne;

namespace BB.Features.VideoAds.Ccpa.Controllers
{
    internal class CcpaRefuseConfirmationController : ControllerWithResultBase<Unit>
    {
        private readonly IUiFactory _uiFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICcpaPathResolver _ccpaPathResolver;
        private readonly ICcpaPrivacyPolicyAcceptanceCommunicationService _communicationService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICcpaAnalytics _ccpaAnalytics;

        private ICcpaRefuseConfirmationPopup _ccpaRefuseConfirmationPopup;

        public CcpaRefuseConfirmationController(
            IUiFactory uiFactory,
            IShowPopupCommand showPopupCommand,
            ICcpaPathResolver ccpaPathResolver,
            ICcpaPrivacyPolicyAcceptanceCommunicationService communicationService,
            IOverlayFactory overlayFactory,
            ICcpaAnalytics ccpaAnalytics)
        {
            _uiFactory = uiFactory;
            _showPopupCommand = showPopupCommand;
            _ccpaPathResolver = ccpaPathResolver;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _ccpaAnalytics = ccpaAnalytics;
        }

        protected override void OnInitialize()
        {
            _ccpaRefuseConfirmationPopup = _uiFactory.Create<ICcpaRefuseConfirmationPopup>(
                _ccpaPathResolver.GetCcpaRefuseConfirmationPopupPath(),
                true);
        }

        /// <summary>
        /// Handlers are attached before ShowPopupAsync is awaited, so a click during display
        /// reaches them. When the display call returns, the controller completes with Unit.Nothing
        /// whether or not a button was pressed. Being async void, OnStart returns to its caller at
        /// the first await.
        /// </summary>
        protected override async void OnStart()
        {
            _ccpaRefuseConfirmationPopup.ConfirmButtonClicked += OnConfirmButtonClicked;
            _ccpaRefuseConfirmationPopup.CancelButtonClicked += OnCancelButtonClicked;
            await _showPopupCommand.ShowPopupAsync(this, _ccpaRefuseConfirmationPopup);
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Unhooking here keeps clicks after stop from reaching handlers that record analytics
            // or send a request.
            _ccpaRefuseConfirmationPopup.ConfirmButtonClicked -= OnConfirmButtonClicked;
            _ccpaRefuseConfirmationPopup.CancelButtonClicked -= OnCancelButtonClicked;
        }

        protected override void OnDispose()
        {
            _ccpaRefuseConfirmationPopup.Dispose();
        }

        private async void OnConfirmButtonClicked()
        {
            _ccpaAnalytics.ReportRefuseConfirmationPopupConfirmClicked();
            // The overlay covers ViewContext while the request runs, and the service's connection
            // and error popups go to a child context. The child context is disposed first, then
            // the overlay, and both happen before Complete is called.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (IViewContext childViewContext = ViewContext.CreateChild())
            {
                // false marks refusal; if the stored value is already false, the service returns
                // without sending a request. StopToken is passed through to the service's
                // execution strategy.
                await _communicationService.ChangeAcceptanceValueAsync(
                    false,
                    childViewContext,
                    StopToken);
            }

            Complete(Unit.Nothing);
        }

        /// <summary>
        /// Cancel leaves the accepted value untouched and sends nothing to the server.
        /// </summary>
        private void OnCancelButtonClicked()
        {
            _ccpaAnalytics.ReportRefuseConfirmationPopupCancelClicked();
            Complete(Unit.Nothing);
        }
    }
}
