/*
 * Coordinates the video ad lifecycle for a named placement: fetching its configuration from the
 * SDK proxy, checking that it can be shown, loading the ad and playing it. Each SDK call runs
 * through an execution strategy. The strategy turns cancellation into a parameterless
 * OperationResult and routes known exception types to the error handler, some through an error
 * popup in a child view context. Successful steps send timing events to the event stream, and
 * showing also stamps end times into the analytics context. PreloadVideoIfAdIsAvailableAsync
 * chains the fetch, the readiness check and the load in that order.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Core;

using BB.Controllers;
using BB.Execution;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using BB.Features.VideoAds.Analytics;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.Models;
using BB.Features.VideoAds.SdkProxy;

using EventStream;

using XLog;

namespace BB.Features.VideoAds
{
    public sealed class VideoAdsFacade : IVideoAdsFacade
    {
        private static readonly Logger Log = VideoAdsFeature.GetLogger(nameof(VideoAdsFacade));

        /// <summary>
        /// Requested alongside any other placement in GetVideoAdPlacementAsync, and the only
        /// placement fetched by TriggerFsPlacementsSegmentationUpdateAsync.
        /// </summary>
        private const string FsPopupPlacement = "daub_alert_popup";

        private readonly IVideoAdsSettings _videoAdsSettings;
        private readonly IVideoAdsSdkProxy _videoAdsSdkProxy;
        private readonly IErrorHandler _errorHandler;
        private readonly IVideoAdsAnalytics _videoAdsAnalytics;

        private readonly IEventStream _eventStream;
        private readonly IVideoAdsStateHolder _videoAdsStateHolder;
        private readonly IVideoAdsAnalyticsContext _videoAdsAnalyticsContext;
        private readonly ISceneHolder _sceneHolder;

        public VideoAdsFacade(IVideoAdsSettings videoAdsSettings,
            IVideoAdsSdkProxy videoAdsSdkProxy,
            IErrorHandler errorHandler,
            IVideoAdsAnalytics videoAdsAnalytics,
            IEventStream eventStream,
            IVideoAdsStateHolder videoAdsStateHolder,
            IVideoAdsAnalyticsContext videoAdsAnalyticsContext,
            ISceneHolder sceneHolder)
        {
            _videoAdsSettings = videoAdsSettings;
            _videoAdsSdkProxy = videoAdsSdkProxy;
            _errorHandler = errorHandler;
            _videoAdsAnalytics = videoAdsAnalytics;
            _eventStream = eventStream;
            _videoAdsStateHolder = videoAdsStateHolder;
            _videoAdsAnalyticsContext = videoAdsAnalyticsContext;
            _sceneHolder = sceneHolder;
        }

        public bool IsFeatureEnabled => _videoAdsSettings.FeatureEnabled;

        public bool IsPreloadingEnabled => _videoAdsSettings.AdsPreloadingEnabled;

        public int RewardingMessagesWaitingTimeMs => _videoAdsSettings.RewardingMessagesWaitingTimeMs;

        public async Task<OperationResult<VideoAdsPlacementModel>> GetVideoAdPlacementAsync(string placementName, CancellationToken token)
        {
            // The extra placement is added only when the names differ under ordinal comparison, so
            // no name is requested twice. For example, "bonus" gives ["bonus",
            // "daub_alert_popup"], while "daub_alert_popup" gives a single entry.
            var placements = CheckPlacementsNamesEquality(placementName, FsPopupPlacement) ? new[] { placementName } : new[] { placementName, FsPopupPlacement };
            var placementExecutionStrategy = BuildVideoAdPlacementExecutionStrategy(placementName);
            var getPlacementResult = await placementExecutionStrategy.ExecuteAsync(
                () => _videoAdsSdkProxy.GetPlacementsAsync(placements, token),
                token);

            // A fetch that did not complete falls through to the parameterless result, as does a
            // completed fetch that lacks the requested placement.
            if (getPlacementResult.IsCompleted)
            {
                var placementsModels = getPlacementResult.Result;
                // Only the requested placement has to be present, so a missing extra placement
                // neither blocks nor gets reported. A missing requested placement is reported as a
                // configuration error inside IsAnyPlacementMissing.
                if (!IsAnyPlacementMissing(new[] { placementName }, placementsModels))
                {
                    // SendAsync is not awaited, so the result is returned without waiting for the
                    // event to be delivered.
                    _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_PLACEMENT_RECEIVED(placementName));
                    // First cannot come up empty here, because the missing-placement check has
                    // just confirmed that a model with this exact name exists.
                    return new OperationResult<VideoAdsPlacementModel>(placementsModels.First(x => CheckPlacementsNamesEquality(placementName, x.Name)));
                }
            }
            return new OperationResult<VideoAdsPlacementModel>();
        }

        public bool IsLoaded(string placementName)
        {
            return _videoAdsSdkProxy.IsVideoAdLoaded(placementName);
        }

        /// <summary>
        /// Returns true only when the placement is neither in viewing state nor inactive. Viewing
        /// state is checked first, so a placement that is both is sent to the error handler rather
        /// than only logged.
        /// </summary>
        public bool IsPlacementReadyToBeShown(VideoAdsPlacementModel placement)
        {
            string placementName = placement.Name;

            if (placement.IsBeingViewed)
            {
                var exceptionMessage =
                    $"Placement {placementName} is in viewing state because previous ad view is not completed. Video will not be shown until placement changes state.";
                var reportableError = new ReportableError(100809, exceptionMessage)
                {
                    ErrorContext = new VideoAdsErrorContext(placement.Name)
                };
                _errorHandler.Handle(reportableError);
                return false;
            }

            // An inactive placement is treated as an expected condition: it is logged at info
            // level and not passed to the error handler.
            if (!placement.IsActive)
            {
                Log.InfoFormat("Placement {0} is not active. ", placementName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same fetch and the same error handling as GetVideoAdPlacementAsync, but for the
        /// popup placement alone, and discards the returned models.
        /// </summary>
        public async Task TriggerFsPlacementsSegmentationUpdateAsync(CancellationToken token)
        {
            var placements = new[] { FsPopupPlacement };
            var placementExecutionStrategy = BuildVideoAdPlacementExecutionStrategy(FsPopupPlacement);
            await placementExecutionStrategy.ExecuteAsync(
                () => _videoAdsSdkProxy.GetPlacementsAsync(placements, token),
                token);
        }

        public async Task<OperationResult<VideoAdModel>> LoadVideoAdAsync(VideoAdsPlacementModel placementModel, IViewContext viewContext, CancellationToken token)
        {
            string placementName = placementModel.Name;
            // Taken before the SDK call, so the event reports the whole load time. For example, a
            // start at 10.0 s and a finish at 12.5 s report 2.5.
            DateTime loadVideoStartTime = Time.Now;
            // Cancellation yields a parameterless result, and an invalid-operation exception is
            // reported to the user through an error popup carrying the placement name.
            var loadVideoExecutionStrategy = new ExecutionStrategyBuilder()
                .OnException<OperationCanceledException>(_ => Task.FromResult(new OperationResult<VideoAdModel>()))
                .Return()
                .OnException<VideoAdsInvalidOperationException>(e => HandleWithErrorPopupFeatureInvalidUsageErrorAsync(100802, placementName, e, viewContext, token))
                .Return()
                .Build<VideoAdModel>();

            var loadedVideoAd = await loadVideoExecutionStrategy
                .ExecuteAsync(
                    () => _videoAdsSdkProxy.LoadVideoAdAsync(placementModel, token),
                    token);

            // Only a completed load sends the loaded event. The result is returned unchanged
            // either way, so callers check IsCompleted themselves.
            if (loadedVideoAd.IsCompleted)
            {
                string providerName = loadedVideoAd.Result.ProviderName;
                _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_LOADED(placementName, providerName, (float)(Time.Now - loadVideoStartTime).TotalSeconds));
            }
            return loadedVideoAd;
        }

        public async Task<OperationResult<VideoAdModel>> PreloadVideoIfAdIsAvailableAsync(string placementName, IViewContext viewContext, CancellationToken token)
        {
            var getAdPlacementResult = await GetVideoAdPlacementAsync(placementName, token);
            // Only cancellation is checked here. Otherwise the placement is read from Result and
            // must pass IsPlacementReadyToBeShown before LoadVideoAdAsync is called.
            if (getAdPlacementResult.IsCancelled)
            {
                return new OperationResult<VideoAdModel>();
            }

            var placement = getAdPlacementResult.Result;
            if (!IsPlacementReadyToBeShown(placement))
            {
                return new OperationResult<VideoAdModel>();
            }

            return await LoadVideoAdAsync(placement, viewContext, token);
        }

        public async Task<OperationResult<ShowVideoAdResultModel>> ShowVideoAsync(VideoAdModel videoAdModel, IViewContext viewContext, CancellationToken token)
        {
            string placementName = videoAdModel.Placement.Name;
            // Start of playback is reported before the strategy runs, so it is recorded even when
            // showing then fails or is cancelled.
            _videoAdsAnalytics.ReportStartPlayingVideoAds(placementName);

            DateTime showVideoStartTime = Time.Now;

            // Cancellation yields a parameterless result. Infrastructure and invalid-operation
            // exceptions each raise an error popup with their own code, and only the
            // invalid-operation one carries the placement name.
            var showVideoExecutionStrategy = new ExecutionStrategyBuilder()
                .OnException<OperationCanceledException>(_ => Task.FromResult(new OperationResult<ShowVideoAdResultModel>()))
                .Return()
                .OnException<VideoAdsInfrastructureException>(e => HandleWithErrorPopupServiceInfrastructureErrorAsync(100816, e, viewContext, token))
                .Return()
                .OnException<VideoAdsInvalidOperationException>(e => HandleWithErrorPopupFeatureInvalidUsageErrorAsync(100804, placementName, e, viewContext, token))
                .Return()
                .Build<ShowVideoAdResultModel>();
            OperationResult<ShowVideoAdResultModel> showVideoResult;
            // While the SDK call runs, the video ads feature scene is open and the state holder
            // marks a video as showing. Disposing the state scope releases anyone in
            // WaitTillVideoAdIsShownAsync. Both scopes are disposed, the state first, before any
            // event is sent.
            using (_sceneHolder.OpenFeature(FeatureSceneType.VideoAds))
            using (_videoAdsStateHolder.SetStateVideoAdIsShowing())
            {
                showVideoResult = await showVideoExecutionStrategy.ExecuteAsync(
                    () => _videoAdsSdkProxy.ShowVideoAdAsync(videoAdModel, token),
                    token);
            }

            // Events and analytics times change only for a completed show; a cancelled or failed
            // show leaves them untouched.
            if (showVideoResult.IsCompleted)
            {
                ShowVideoAdResultModel videoAdResult = showVideoResult.Result;
                DateTime endTime = Time.Now;
                string providerName = videoAdModel.ProviderName;
                // Completed separates a fully watched ad from one closed early. Only a full view
                // updates the last-shown time, while both cases set the preloading start time to
                // the same end time.
                if (videoAdResult.Completed)
                {
                    _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_SHOWN(placementName, providerName, (float)(endTime - showVideoStartTime).TotalSeconds));
                    _videoAdsAnalyticsContext.SetLastTimeVideoShown(endTime);
                }
                else
                {
                    _eventStream.SendAsync(GeneratedEvents.VIDEO_AD_CLOSED_BEFORE_COMPLETION(placementName, providerName, (float)(endTime - showVideoStartTime).TotalSeconds));
                }
                _videoAdsAnalyticsContext.SetLastTimeVideoStartedPreloading(endTime);
            }
            return showVideoResult;
        }

        private static string[] FindMissingPlacements(string[] placementsNames, VideoAdsPlacementModel[] placementsModels)
        {
            // Returns each requested name that no model matches under ordinal, case-sensitive
            // comparison. With no models every name is returned, and with no names the result is
            // empty.
            return placementsNames
                .Where(name => placementsModels.All(placement => !CheckPlacementsNamesEquality(placement.Name, name)))
                .ToArray();
        }

        private static bool CheckPlacementsNamesEquality(string nameOne, string nameTwo)
        {
            return string.Equals(nameOne, nameTwo, StringComparison.Ordinal);
        }

        private IExecutionStrategy<VideoAdsPlacementModel[]> BuildVideoAdPlacementExecutionStrategy(string placementName)
        {
            // Shared by both placement fetches, and none of its handlers shows a popup.
            // Cancellation yields a parameterless result. Invalid-data, service and infrastructure
            // exceptions each go to the error handler with their own code, and only the service
            // error carries the placement name as context.
            return new ExecutionStrategyBuilder()
                .OnException<OperationCanceledException>(_ => Task.FromResult(new OperationResult<VideoAdsPlacementModel>()))
                .Return()
                .OnException<VideoAdsInvalidDataReceivedException>(ReportVideoAdsInvalidDataReceivedErrorAsync)
                .Return()
                .OnException<VideoAdsServiceException>(e => ReportVideoAdsServiceErrorAsync(100805, placementName, e))
                .Return()
                .OnException<VideoAdsInfrastructureException>(e => ReportVideoAdsServiceInfrastructureErrorAsync(100814, e))
                .Return()
                .Build<VideoAdsPlacementModel[]>();
        }

        /// <summary>
        /// Reports all missing names as one configuration error whose context is the names joined
        /// with commas, so ["a", "b"] gives "a,b". Returns true if any name is missing.
        /// </summary>
        private bool IsAnyPlacementMissing(string[] placementsNames, VideoAdsPlacementModel[] placementsModels)
        {
            var missingPlacements = FindMissingPlacements(placementsNames, placementsModels);
            if (missingPlacements.Length > 0)
            {
                var missingPlacementNamesForLogs = string.Join(",", missingPlacements);
                var message = $"Some of the requested placements has no configuration. Placements with missing configuration: {missingPlacementNamesForLogs}.";
                ReportVideoAdsFeatureConfigurationError(100807, missingPlacementNamesForLogs, message);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds an error with no message and no placement context, and reports it without a
        /// popup.
        /// </summary>
        private Task ReportVideoAdsServiceInfrastructureErrorAsync(int errorCode, Exception exception)
        {
            var reportableError = new ReportableError(errorCode, string.Empty, exception);
            _errorHandler.Handle(reportableError);
            return Task.CompletedTask;
        }

        private Task ReportVideoAdsInvalidDataReceivedErrorAsync(Exception exception)
        {
            var reportableError = new ReportableError(100808, string.Empty, exception);
            _errorHandler.Handle(reportableError);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Attaches the placement name as context so the report shows which placement's service
        /// call failed.
        /// </summary>
        private Task ReportVideoAdsServiceErrorAsync(int errorCode, string placementsNames, Exception exception)
        {
            var reportableError = new ReportableError(errorCode, string.Empty, exception)
            {
                ErrorContext = new VideoAdsErrorContext(placementsNames)
            };
            _errorHandler.Handle(reportableError);
            return Task.CompletedTask;
        }

        private void ReportVideoAdsFeatureConfigurationError(int errorCode, string placementsNames, string message)
        {
            var reportableError = new ReportableError(errorCode, message)
            {
                ErrorContext = new VideoAdsErrorContext(placementsNames)
            };

            _errorHandler.Handle(reportableError);
        }

        /// <summary>
        /// The two popup handlers differ only in whether the placement name is attached as error
        /// context.
        /// </summary>
        private Task HandleWithErrorPopupFeatureInvalidUsageErrorAsync(int errorCode, string placementsNames, Exception exception, IViewContext viewContext, CancellationToken token)
        {

            var reportableError = new ReportableError(errorCode, string.Empty, exception)
            {
                ErrorContext = new VideoAdsErrorContext(placementsNames)
            };
            return ShowErrorPopupAsync(reportableError, viewContext, token);
        }

        private Task HandleWithErrorPopupServiceInfrastructureErrorAsync(int errorCode, Exception exception, IViewContext viewContext, CancellationToken token)
        {
            var reportableError = new ReportableError(errorCode, string.Empty, exception);
            return ShowErrorPopupAsync(reportableError, viewContext, token);
        }

        /// <summary>
        /// The popup gets a child of the caller's view context, and that child is disposed once
        /// HandleWithErrorPopupAsync completes. The fixed text is passed along with the error as
        /// the message to display.
        /// </summary>
        private async Task ShowErrorPopupAsync(ReportableError error, IViewContext viewContext, CancellationToken token)
        {
            using (var childContext = viewContext.CreateChild())
            {
                await _errorHandler.HandleWithErrorPopupAsync(error, childContext, token, "Video playback error. Please make sure your device is connected to the internet and try again.");
            }
        }
    }
}
