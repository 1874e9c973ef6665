using System;
using System.Threading;
using System.Threading.Tasks;

using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.GameLinks.Preloading;
using BB.Features.FeaturedSystem.Modules.VideoAds.Actions;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Analytics;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.Models;

using Core;

using JetBrains.Annotations;

using XLog;


namespace BB.Features.FeaturedSystem.Modules.VideoAds.Preloading
{
    /// <summary>
    /// Decides before navigation whether a video-ad link can run, handling only VideoAds links. It
    /// checks, in order, that the feature is enabled, that the placement can be fetched, that the
    /// ad is preloaded and that the placement is ready. The first failure returns Cancelled after
    /// sending its own analytics or error report. Only when every check passes does it send a
    /// positive availability event and store the placement in the action data, where
    /// VideoAdsNavigationHandler reads it.
    /// </summary>
    internal class VideoAdsNavigationActionHandlerPreloader : BaseNavigationActionHandlerPreloader
    {
        private readonly IVideoAdsFacade _videoAdsFacade;
        private readonly ISilentErrorHandler _errorHandler;
        private readonly IVideoAdsAnalytics _videoAdsAnalytics;
        private readonly IVideoAdsAnalyticsContext _videoAdsAnalyticsContext;
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(VideoAdsNavigationActionHandlerPreloader));

        public VideoAdsNavigationActionHandlerPreloader(IVideoAdsFacade videoAdsFacade,
                                                        ISilentErrorHandler errorHandler,
                                                        IVideoAdsAnalytics videoAdsAnalytics,
                                                        IVideoAdsAnalyticsContext videoAdsAnalyticsContext)
        {
            _videoAdsFacade = videoAdsFacade;
            _errorHandler = errorHandler;
            _videoAdsAnalytics = videoAdsAnalytics;
            _videoAdsAnalyticsContext = videoAdsAnalyticsContext;
        }

        protected override LinkType SupportedLinkType => LinkType.VideoAds;

        /// <summary>
        /// Always asks for the placement named "daub_alert_popup", whatever the action holds. A
        /// cancelled placement request returns Cancelled with no analytics event.
        /// </summary>
        protected override async Task<IOperationResult> PreloadInternalAsync(GameLinkAction action, CancellationToken token)
        {
            if (!_videoAdsFacade.IsFeatureEnabled)
            {
                ReportDisabledFeatureError(action);
                return OperationResult.Cancelled;
            }

            var videoAdResult = await _videoAdsFacade.GetVideoAdPlacementAsync("daub_alert_popup", token);
            if (videoAdResult.IsCancelled)
            {
                return OperationResult.Cancelled;
            }

            var placement = videoAdResult.Result;

            if (!IsVideoAdPreloaded(placement))
            {
                return OperationResult.Cancelled;
            }

            if (!IsPlacementReadyToBeShown(placement, action))
            {
                return OperationResult.Cancelled;
            }

            // The positive availability event is sent only after both checks pass, so each preload
            // produces at most one availability result.
            _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(placement.Name, true);

            SavePreloadedData(action, placement);

            return OperationResult.Completed;
        }

        /// <summary>
        /// Writes the placement into the shared action data; this is the value the navigation
        /// handler later passes to LoadVideoAdAsync.
        /// </summary>
        private static void SavePreloadedData(GameLinkAction action, VideoAdsPlacementModel placementModel)
        {
            ((VideoAdsLinkActionData)action.Data).PreloadedPlacementModel = placementModel;
        }

        /// <summary>
        /// Analytics report a placement that is being viewed as "IsBeingViewed" with no error
        /// report. Any other not-ready placement is reported as "NotActive" and also raised as an
        /// error.
        /// </summary>
        private bool IsPlacementReadyToBeShown(VideoAdsPlacementModel placement, GameLinkAction action)
        {
            if (!_videoAdsFacade.IsPlacementReadyToBeShown(placement))
            {
                if (placement.IsBeingViewed)
                {
                    _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(placement.Name, false, "IsBeingViewed");
                }
                else
                {
                    _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(placement.Name, false, "NotActive");
                    ReportInactivePlacementError(placement, action);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// When preloading is disabled this check always passes, and loading is left to the
        /// navigation step.
        /// </summary>
        private bool IsVideoAdPreloaded(VideoAdsPlacementModel placementModel)
        {
            if (_videoAdsFacade.IsPreloadingEnabled)
            {
                if (!_videoAdsFacade.IsLoaded(placementModel.Name))
                {
                    var placementId = placementModel.Name;
                    Log.Info($"Video is not loaded for ad placement {placementId}. Video ads BoostRanOutPopup will not be shown.");

                    var timeSinceLastShow = _videoAdsAnalyticsContext.GetTimeSinceLastShow();
                    // A time since last show of zero or more gives "NotPreloadedSinceLastView"; a
                    // negative value gives "NotPreloadedSinceAppStart".
                    var reason = timeSinceLastShow >= TimeSpan.Zero ? "NotPreloadedSinceLastView" : "NotPreloadedSinceAppStart";
                    _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(placementId, false, reason);
                    return false;
                }
            }

            return true;
        }


        private void ReportInactivePlacementError(VideoAdsPlacementModel placement, GameLinkAction action)
        {
            // The message includes the cooldown flag and the action details, and the error context
            // carries the placement name.
            var message = $"Placement {placement.Name} is not active. BoostRanOutPopup will not be shown. IsCooldown: {placement.IsInCooldown}. FS action details: {action.GetActionDetails()}.";
            var errorInfo = new ReportableError(IdErrorConstants.VideoAds.VideoAdsIsNotActive_100819, message)
            {
                ErrorContext = new VideoAdsErrorContext(placement.Name)
            };
            _errorHandler.Handle(errorInfo);
        }

        /// <summary>
        /// The disabled-feature case is reported through the silent error handler before the
        /// preload returns Cancelled.
        /// </summary>
        private void ReportDisabledFeatureError(GameLinkAction action)
        {
            var message = $"VideoAds feature is disabled. BoostRanOutPopup will not be shown. Action details: {action.GetActionDetails()}.";
            var errorInfo = new ReportableError(IdErrorConstants.VideoAds.VideoAdRequestCompleted_100813, message);
            _errorHandler.Handle(errorInfo);
        }
    }
}
