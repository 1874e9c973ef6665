/*
 * Asks the user to accept the CCPA privacy policy before the flow goes on. OnInitialize builds the
 * popup and its content view and places the content view inside the popup. OnStart cancels at once
 * when the feature is off or the policy is already accepted; otherwise it attaches the button and
 * link handlers and shows the popup. Accept sends the new value through the communication service
 * behind a spinner, while refuse only records analytics; both complete the controller with
 * Unit.Nothing. OnStop detaches the handlers that OnStart attached.
 */
using System.Diagnostics.CodeAnalysis;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.PrivacyPolicy;
using BB.Features.VideoAds.Ccpa.Analytics;
using BB.Features.VideoAds.Ccpa.Common;
using BB.Features.VideoAds.Ccpa.Communication;
using BB.Features.VideoAds.Ccpa.Views;
using BB.UI.ShowingBehavior;
using Monosyne;

namespace BB.Features.VideoAds.Ccpa.Controllers
{
    /// <summary>
    /// The result type is Unit, so callers learn only that the flow ended, not whether the user
    /// accepted or refused.
    /// </summary>
    internal class CcpaPrivacyPolicyAcceptanceController : ControllerWithResultBase<Unit>
    {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly IOpenPrivacyPolicyCommand _openPrivacyPolicyCommand;

        private readonly IUiFactory _uiFactory;
        
        private readonly ICcpaPathResolver _ccpaPathResolver;
        
        private readonly ICcpaPrivacyPolicyAcceptanceCommunicationService _communicationService;

        private readonly IOverlayFactory _overlayFactory;
        
        private readonly ICcpaSettings _ccpaSettings;
        
        private readonly ICcpaAnalytics _ccpaAnalytics;
        
        /// <summary>
        /// Set in OnInitialize and used without checks by OnStart, OnStop and OnDispose, so
        /// initialization must run before them.
        /// </summary>
        private ICcpaPrivacyPolicyAcceptancePopup? _ccpaPrivacyPolicyAcceptancePopup;

        /// <summary>
        /// Held apart from the popup so that its link event can be subscribed and unsubscribed
        /// directly.
        /// </summary>
        private ICcpaPrivacyPolicyAcceptancePopupContentView? _ccpaPrivacyPolicyContentView;

        public CcpaPrivacyPolicyAcceptanceController(IShowPopupCommand showPopupCommand,
            IOpenPrivacyPolicyCommand openPrivacyPolicyCommand, IUiFactory uiFactory, ICcpaPathResolver ccpaPathResolver,
            ICcpaPrivacyPolicyAcceptanceCommunicationService communicationService, IOverlayFactory overlayFactory,
            ICcpaSettings ccpaSettings, ICcpaAnalytics ccpaAnalytics)
        {
            _showPopupCommand = showPopupCommand;
            _openPrivacyPolicyCommand = openPrivacyPolicyCommand;
            _uiFactory = uiFactory;
            _ccpaPathResolver = ccpaPathResolver;
            _communicationService = communicationService;
            _overlayFactory = overlayFactory;
            _ccpaSettings = ccpaSettings;
            _ccpaAnalytics = ccpaAnalytics;
        }

        protected override void OnInitialize()
        {
            // The popup and the content view load from separate asset paths, and the content view
            // is attached only after both exist.
            _ccpaPrivacyPolicyAcceptancePopup = _uiFactory.Create<ICcpaPrivacyPolicyAcceptancePopup>(
                _ccpaPathResolver.GetCcpaPrivacyPolicyAcceptancePopupPath(), true);
            _ccpaPrivacyPolicyContentView =
                _uiFactory.Create<ICcpaPrivacyPolicyAcceptancePopupContentView>(
                    _ccpaPathResolver.GetCcpaPrivacyPolicyAcceptancePopupContentViewPath(), true);
            _ccpaPrivacyPolicyAcceptancePopup.SetPrivacyPolicyContentView(_ccpaPrivacyPolicyContentView);
        }
        
        protected override async void OnStart()
        {
            // Both settings are read on every start, so a stored acceptance makes the controller
            // cancel without showing anything, returning before any handler is attached.
            if (!_ccpaSettings.IsEnabled || _ccpaSettings.PrivacyPolicyAccepted)
            {
                Cancel();
                return;
            }

            // Handlers are attached only when the popup will be shown; OnStop still removes them,
            // and in C# removing a handler that was never attached does nothing, so the
            // early-cancel path needs no special case.
            _ccpaPrivacyPolicyAcceptancePopup.AcceptButtonClicked += OnAcceptButtonClicked;
            _ccpaPrivacyPolicyAcceptancePopup.RefuseButtonClicked += OnRefuseButtonClicked;
            _ccpaPrivacyPolicyContentView.PrivacyPolicyLinkClicked += OnPrivacyPolicyLinkClicked;

            await _showPopupCommand.ShowPopupAsync(
                this,
                _ccpaPrivacyPolicyAcceptancePopup,
                ShowingBehaviors.DefaultNoTapOutside
            );
            
            // Completion also follows whenever this await returns, not only from the button
            // handlers.
            Complete(Unit.Nothing);
        }
        
        protected override void OnStop()
        {
            _ccpaPrivacyPolicyAcceptancePopup.AcceptButtonClicked -= OnAcceptButtonClicked;
            _ccpaPrivacyPolicyAcceptancePopup.RefuseButtonClicked -= OnRefuseButtonClicked;
            _ccpaPrivacyPolicyContentView.PrivacyPolicyLinkClicked -= OnPrivacyPolicyLinkClicked;
        }

        protected override void OnDispose()
        {
            _ccpaPrivacyPolicyAcceptancePopup!.Dispose();
        }

        private async void OnAcceptButtonClicked()
        {
            _ccpaAnalytics.ReportPrivacyPolicyAcceptancePopupAcceptClicked();
            // The spinner overlay and a child view context exist only around the service call;
            // both are disposed when the using block ends, even if the call throws, and then
            // Complete is not reached.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            using (var childViewContext = ViewContext.CreateChild())
            {
                // true records acceptance, and the controller's StopToken is passed so that the
                // call is tied to the controller's lifetime.
                await _communicationService.ChangeAcceptanceValueAsync(true, childViewContext, StopToken);
            }
            Complete(Unit.Nothing);
        }

        private void OnRefuseButtonClicked()
        {
            // Refusal records analytics and completes without calling the communication service,
            // so this handler stores no acceptance value.
            _ccpaAnalytics.ReportPrivacyPolicyAcceptancePopupRefuseClicked();
            Complete(Unit.Nothing);
        }

        private void OnPrivacyPolicyLinkClicked()
        {
            // Opening the policy does not complete the controller; the popup stays up and still
            // waits for accept or refuse.
            _openPrivacyPolicyCommand.Execute();
        }
    }
}
