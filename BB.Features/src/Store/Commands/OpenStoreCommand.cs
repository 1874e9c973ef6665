/*
 * Opens the store popup from a controller while holding a social login scope and a lock on the
 * view context, with a loading spinner shown. It first fires the features tied to opening the tile
 * store. It then runs three jobs in parallel: a one-reward refresh, a server store session start
 * and a store image preload. When the session succeeds, it publishes the response's view config,
 * sends an opening analytics event and adds a StorePopupController. If the store front is already
 * marked open, the call only asks the running store to switch tab. After a completed, uncancelled
 * run, the features tied to closing the tile store are triggered.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.InGameNotifications;
using BB.Features.LoadingMonitoring;
using BB.Features.OneReward;
using BB.Features.Resources.Loader;
using BB.Features.Store.Analytics;
using BB.Features.Store.Common;
using BB.Features.Store.Impression;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Models;
using BB.Features.Utils;
using Core;
using BB.Features.Store.Extensions.VideoAds;
using BB.Features.Communication.Authentication;
using Monosyne;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Store.Commands
{
    internal class OpenStoreCommand : IOpenStoreCommand
    {
        private static readonly XLog.Logger Log = StoreFeature.GetLogger("OpenStoreCommand");
        
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IStoreStartSessionCommand _storeStartSessionCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly IStoreAnalytics _storeAnalytics;
        private readonly IStoreProfiler _storeProfiler;
        private readonly IStoreViewConfigProvider _storeViewConfigProvider;
        private readonly IOneRewardService _oneRewardService;
        private readonly StoreEventAggregator _storeEventAggregator;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly IStoreVideoAdsUpdateService _storeVideoAdsUpdateService;
        private readonly ITriggerStoreFeatureCommand _triggerStoreFeatureCommand;
        private readonly IFeaturedSystemSocialLoginHandler _socialLoginHandler;
        private readonly INotificationService _notificationService;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenStoreCommand(
            IOverlayFactory overlayFactory,
            ICreateControllerCommand createControllerCommand,
            IStoreStartSessionCommand storeStartSessionCommand,
            ISceneHolder sceneHolder,
            IStoreAnalytics storeAnalytics,
            IStoreProfiler storeProfiler,
            IStoreViewConfigProvider storeViewConfigProvider,
            IOneRewardService oneRewardService,
            StoreEventAggregator storeEventAggregator,
            IPreloadResourcesCommand preloadResourcesCommand,
            IStoreVideoAdsUpdateService storeVideoAdsUpdateService,
            ITriggerStoreFeatureCommand triggerStoreFeatureCommand,
            IFeaturedSystemSocialLoginHandler socialLoginHandler,
            INotificationService notificationService,
            LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _overlayFactory = overlayFactory;
            _createControllerCommand = createControllerCommand;
            _storeStartSessionCommand = storeStartSessionCommand;
            _sceneHolder = sceneHolder;
            _storeAnalytics = storeAnalytics;
            _storeProfiler = storeProfiler;
            _storeViewConfigProvider = storeViewConfigProvider;
            _oneRewardService = oneRewardService;
            _storeEventAggregator = storeEventAggregator;
            _preloadResourcesCommand = preloadResourcesCommand;
            _storeVideoAdsUpdateService = storeVideoAdsUpdateService;
            _triggerStoreFeatureCommand = triggerStoreFeatureCommand;
            _socialLoginHandler = socialLoginHandler;
            _notificationService = notificationService;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        /// <summary>
        /// Cancellation follows controller.StopToken and is checked after the lock is taken and
        /// again after loading, so a stopped controller gets OperationResult.Cancelled and the
        /// close trigger does not run. When viewContext is null the controller's own context is
        /// used, and that unlocked context, not the locked one, is handed to the close trigger.
        /// </summary>
        public async Task<IOperationResult> ExecuteAsync(ControllerBase controller, StoreTab tab, StoreOpeningContext openingContext, BB.Controllers.IViewContext viewContext = null)
        {
            var token = controller.StopToken;
            viewContext ??= controller.ViewContext;
            IOperationResult result;
            // The social login handler scope covers the whole flow, including the close trigger
            // that runs after the lock is released.
            using (_socialLoginHandler.Create(LoginSource.FeaturedSystem))
            {
                // The lock is held while the spinner and popup creation run and is released before
                // the close-tile features are triggered.
                using (var lockedViewContext = await viewContext.LockAsync(token))
                {
                    if (token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }

                    using (var overlay = _overlayFactory.Show(lockedViewContext, OverlaySettings.SpinnerOverlayWithText("Loading...")))
                    {
                        // The overlay is disposed as soon as loading finishes, before the store
                        // popup is created, so the popup is never covered by the spinner.
                        result = await OpenStoreAsync(controller, tab, openingContext, lockedViewContext, overlay, token);
                    }

                    if (token.IsCancellationRequested)
                    {
                        return OperationResult.Cancelled;
                    }
                }

                // Example: if the store was already open, OpenStoreAsync returns Completed after
                // switching tab, so close-tile features still fire here; a Cancelled or failed
                // result skips them.
                if (!token.IsCancellationRequested && result.IsCompleted)
                {
                    await _triggerStoreFeatureCommand.ExecuteAsync(controller, PredefinedTriggeringParams.CloseTileStore, viewContext);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns Completed or the popup controller's result on success, and Cancelled on any
        /// cancellation; an exception from the session request propagates out. The finally block
        /// clears the StoreFront open flag on every exit from the try, so once the flag is set, a
        /// second call only switches tab until this one returns.
        /// </summary>
        private async Task<IOperationResult> OpenStoreAsync(ControllerBase controller, StoreTab tab, StoreOpeningContext openingContext, IViewContext viewContext, System.IDisposable overlay, CancellationToken token)
        {
            // Already open: the tab switch goes through the event aggregator to the running store,
            // and nothing is loaded, marked or cleared here.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.StoreFront))
            {
                _storeEventAggregator.SwitchTabRequested.Raise(tab);

                return OperationResult.Completed;
            }

            try
            {
                // Open-tile features run before the store is marked open and before any loading
                // starts; a cancellation seen after them ends the call with Cancelled.
                await _triggerStoreFeatureCommand.ExecuteAsync(controller, PredefinedTriggeringParams.OpenTileStore, viewContext);
                if (token.IsCancellationRequested)
                {
                    return OperationResult.Cancelled;
                }

                _sceneHolder.SetFeatureOpened(FeatureSceneType.StoreFront);
                
                // Profiler timing starts here, and the loading monitoring scope is named from the
                // tab's enum name.
                _storeProfiler.StartStoreLoading();
                using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening(FeatureNames.FromStoreTab(tab.ToString()), _loadingMonitoringEventAggregator))
                {
                    Log.Info($"Start store request and oneReward update. Current threadId: {Thread.CurrentThread.ManagedThreadId}");
                    // All three tasks are started before any is awaited, so the one-reward update,
                    // the session request and the image preload run concurrently.
                    var updateOneRewardTask = _oneRewardService.UpdateAsync(token);
                    var storeStartTask = _storeStartSessionCommand.ExecuteAsync(openingContext.CouponUuid, viewContext, token);
                    var preloadStoreResourcesTask = _preloadResourcesCommand.ExecuteAsync(Checkpoints.StoreImagesLoaded, viewContext, token, PreloadMode.TryOnce);
                    
                    // Video ad updates are initialised for this block only, and an update is
                    // requested at once; the scope ends when the popup creation call returns.
                    using (_storeVideoAdsUpdateService.Initialize(token)) {
                        _storeVideoAdsUpdateService.RequestUpdate();
                        // Only the session task's failure matters. If it faulted, the filter is
                        // false and its exception propagates; a failure of the one-reward or
                        // preload task alone is swallowed. Example: the session is canceled and
                        // the preload succeeds, so WhenAll throws, storeStartTask is not faulted,
                        // the exception is swallowed and the check below returns Cancelled.
                        try
                        {
                            await Task.WhenAll(updateOneRewardTask, storeStartTask, preloadStoreResourcesTask);
                        }
                        catch (System.Exception) when (!storeStartTask.IsFaulted)
                        {
                        }
                        if (token.IsCancellationRequested || storeStartTask.IsCanceled)
                        {
                            return OperationResult.Cancelled;
                        }
                        
                        // Result does not block because WhenAll has finished, and faulted or
                        // canceled session tasks have already left above; a session result that
                        // reports cancellation also maps to Cancelled.
                        var operationResult = storeStartTask.Result;
                        if (operationResult.IsCancelled)
                        {
                            return OperationResult.Cancelled;
                        }
                        
                        Log.Info($"Finish store request and oneReward update. Current threadId: {Thread.CurrentThread.ManagedThreadId}");
                        var storeStartSessionResponseModel = operationResult.Result;
                        // The view config from the response replaces the shared provider's value
                        // before the popup controller is created.
                        _storeViewConfigProvider.ViewConfigModel = storeStartSessionResponseModel.StoreViewConfigModel;
                        _storeAnalytics.SendStoreIsOpening(storeStartSessionResponseModel.StoreModel, tab);
                        var parameters = new StorePopupController.Parameters(storeStartSessionResponseModel.StoreModel, tab, openingContext);
                        overlay.Dispose();
                        // In-game notifications stay disabled until the popup controller creation
                        // call returns; the popup is added with an invisible overlay and no
                        // container.
                        using (_notificationService.Disable())
                        {
                            return await _createControllerCommand.CreateAndAddControllerAsync<StorePopupController, StorePopupController.Parameters, Unit>(controller, parameters, viewContext: viewContext, overlaySettings: OverlaySettings.InvisibleOverlay, container: null);
                        }
                    }
                }
            }
            finally
            {
                _sceneHolder.SetFeatureClosed(FeatureSceneType.StoreFront);
            }
        }
    }
}
