/*
 * Shows the community popup. On start it keeps a spinner overlay up while the view factory builds
 * the popup. It then routes link clicks to analytics and the browser, shows the popup and
 * completes with Unit.Nothing. If creation is cancelled or the controller dies meanwhile, it
 * cancels instead. OnStop unhooks and disposes whatever popup view was created.
 */
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.Community.Analytics;
using BB.Features.Community.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Features.Community
{
    public class CommunityPopupController : ControllerWithResultBase<Unit>
    {
        public override bool HasFastInitialization => true;

        private readonly ICommunityPopupViewFactory _communityPopupViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBrowser _browser;
        private readonly ICommunityPopupAnalytics _communityPopupAnalytics;

        /// <summary>
        /// Null until creation succeeds, and null again after OnStop, which checks it before
        /// tearing down.
        /// </summary>
        private ICommunityPopupView _popupView;

        public CommunityPopupController(ICommunityPopupViewFactory communityPopupViewFactory,
                                        IShowPopupCommand showPopupCommand,
                                        IOverlayFactory overlayFactory,
                                        IBrowser browser,
                                        ICommunityPopupAnalytics communityPopupAnalytics)
        {
            _communityPopupViewFactory = communityPopupViewFactory;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _browser = browser;
            _communityPopupAnalytics = communityPopupAnalytics;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            OperationResult<ICommunityPopupView> createPopupViewOperation;
            // The using block disposes the overlay on both the early return and the normal path,
            // so the spinner is gone before the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                createPopupViewOperation = await _communityPopupViewFactory.CreatePopupViewAsync(StopToken);

                // The controller can be stopped during the await. A view created anyway would be
                // left unowned, so it is disposed if the operation completed.
                if (createPopupViewOperation.IsCancelled || IsControllerDead)
                {
                    createPopupViewOperation.DisposeIfCompleted();
                    Cancel();
                    return;
                }
            }

            _popupView = createPopupViewOperation.Result;
            _popupView.LinkButtonClicked += PopupViewOnLinkButtonClicked;

            // Complete runs only after the ShowPopupAsync task finishes. The link handler stays
            // attached until OnStop.
            await _showPopupCommand.ShowPopupAsync(_popupView, ViewContext, StopToken, ShowingBehaviors.DefaultNoTapOutside);

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Covers a stop that happens before creation finished or after a cancelled start, when
            // no view exists.
            if (_popupView != null)
            {
                _popupView.LinkButtonClicked -= PopupViewOnLinkButtonClicked;
                _popupView.Dispose();
                _popupView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Sends the clicked item's InstrumentationId to analytics first, then opens its
        /// ExternalLink in the browser.
        /// </summary>
        private void PopupViewOnLinkButtonClicked(Configs.CommunityPopupItemConfig config)
        {
            _communityPopupAnalytics.LinkButtonClicked(config.InstrumentationId);
            _browser.BrowseUri(config.ExternalLink);
        }
    }
}
