/*
 * Loads, shows and tears down the community popup. OnStart keeps a spinner overlay up while it
 * fetches the popup config and then builds the view from it; if either step is cancelled or the
 * controller died meanwhile, it cancels the controller instead of showing anything. Once built,
 * the view's link clicks go to analytics and the browser, the popup is shown with fading, a
 * snapshot and cancel on tap outside, and the controller completes after the show call returns.
 * OnStop unhooks and disposes the view.
 */
using System;
using BB.App.Facelift.UserInterface.Options.ViewsFactories;
using BB.Commands;
using BB.Controllers;
using BB.Environment;
using BB.Features.Community.Analytics;
using BB.Features.ErrorHandling;
using BB.Features.Utils.Showing;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Options
{
    internal class FaceliftCommunityPopupController : ControllerWithResultBase<Unit>
    {
        private readonly IFaceliftCommunityPopupViewsFactory _communityPopupViewFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IBrowser _browser;
        private readonly ICommunityPopupAnalytics _communityPopupAnalytics;
        private readonly IErrorHandler _errorHandler;
        private readonly Func<ShowingBehaviorFactory> _showingBehaviorFactory;

        /// <summary>
        /// Set only after a successful build and null otherwise, which is what OnStop checks before
        /// unhooking and disposing.
        /// </summary>
        private Views.Popups.IFaceliftCommunityPopupView _popupView;

        public FaceliftCommunityPopupController(IFaceliftCommunityPopupViewsFactory communityPopupViewFactory,
            IShowPopupCommand showPopupCommand, IOverlayFactory overlayFactory, IBrowser browser,
            ICommunityPopupAnalytics communityPopupAnalytics, IErrorHandler errorHandler, Func<ShowingBehaviorFactory> showingBehaviorFactory)
        {
            _communityPopupViewFactory = communityPopupViewFactory;
            _showPopupCommand = showPopupCommand;
            _overlayFactory = overlayFactory;
            _browser = browser;
            _communityPopupAnalytics = communityPopupAnalytics;
            _errorHandler = errorHandler;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            IOperationResult<Views.Popups.IFaceliftCommunityPopupView> popupViewResult;
            // The overlay is disposed when the using block ends, on both early returns and on the
            // path to showing, so the spinner is gone before the popup appears.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var communityPopupConfigResult = await _communityPopupViewFactory.GetCommunityPopupConfigAsync(StopToken);
                if (communityPopupConfigResult.IsCancelled || IsControllerDead)
                {
                    // Only a cancelled config fetch is reported, under error code 117000; a
                    // controller that died during the fetch is cancelled without a report.
                    if (communityPopupConfigResult.IsCancelled)
                    {
                        _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(117000,
                            "Community popup cannot read resource config. The popup won't be shown"));
                    }

                    Cancel();
                    return;
                }
                
                popupViewResult =
                    await _communityPopupViewFactory.CreatePopupViewAsync(communityPopupConfigResult.Result, StopToken);
                if (popupViewResult.IsCancelled || IsControllerDead)
                {
                    // A view that finished building after the controller died would have no owner,
                    // so it is disposed here; a cancelled result has no view to dispose.
                    popupViewResult.DisposeIfCompleted();
                    Cancel();
                    return;
                }
            }

            _popupView = popupViewResult.Result;
            _popupView.LinkButtonClicked += OnLinkButtonClicked;
            
            var showingBehavior = _showingBehaviorFactory()
                .WithAnimatedFading()
                .WithSnapshot()
                .WithCancelOnTapOutside()
                .Create();
            
            await _showPopupCommand.ShowPopupAsync(_popupView, ViewContext, StopToken, showingBehavior);
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popupView != null)
            {
                _popupView.LinkButtonClicked -= OnLinkButtonClicked;
                _popupView.Dispose();
                _popupView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Records the item's instrumentation id for analytics before opening the item's external
        /// link.
        /// </summary>
        private void OnLinkButtonClicked(BB.Features.Community.Configs.CommunityPopupItemConfig config)
        {
            _communityPopupAnalytics.LinkButtonClicked(config.InstrumentationId);
            _browser.BrowseUri(config.ExternalLink);
        }
    }
}
