/*
 * Opens the reward popup from the UI. It shows a spinner overlay over the given view context and
 * wraps the whole operation in loading monitoring for the "trs_widget" feature. It then asks the
 * reward service to show the popup, and the overlay and monitoring scope both end when that call
 * completes.
 */
namespace BB.Features.OneReward
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    
    using BB.Controllers;
    using BB.Features.LoadingMonitoring;

    internal class OpenOneRewardWidgetCommand : IOpenOneRewardWidgetCommand
    {
        private readonly IOverlayFactory _overlayFactory;
        private readonly IOneRewardService _oneRewardService;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenOneRewardWidgetCommand(
            IOverlayFactory overlayFactory,
            IOneRewardService oneRewardService,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _overlayFactory = overlayFactory;
            _oneRewardService = oneRewardService;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task OpenWidgetAsync(IViewContext viewContext, CancellationToken cancellationToken, string deepLink = null)
        {
            using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening("trs_widget",
                _loadingMonitoringEventAggregator))
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerOverlayWithText("Loading...")))
            {
                // LoadingFinished is raised from the popupShowing callback, just before the client
                // call. If the service is in maintenance the callback is not invoked, so the event
                // is not raised.
                await _oneRewardService.ShowPopupAsync(cancellationToken, deepLink,
                    () => _loadingMonitoringEventAggregator.LoadingFinished.Raise("trs_widget"));
            }
        }
    }
}
