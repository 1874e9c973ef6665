/*
 * Decides when the drawing's painted areas are sent to the server, and handles the reply. Each
 * ProcessAsync call counts as one change and runs through an execution queue limited to one. A
 * sync starts when it is forced, when the mission target is reached on a drawing that is not
 * submitted, or when enough changes have built up; otherwise the result is Skipped. A completed
 * sync saves the returned data and mission, plays any won rewards and clears the failure count.
 * Repeated failures up to the configured limit show an error popup and return Failed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.Controllers;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Utils;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Utils;
using Using = Core.Utils.Using;


namespace BB.Features.Coloring.Common.DrawingEditor.Common
{
    internal class ColoringDrawingEditorSyncProcessor : IColoringDrawingEditorSyncProcessor, IDisposable
    {
        private readonly ColoringEditorModel _coloringEditorModel;
        private readonly ColoringDrawingContext _coloringDrawingContext;
        private readonly IColoringCommunicationService _coloringCommunicationService;
        private readonly IColoringDrawingEditorPopupView _coloringDrawingEditorPopupView;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IColoringDrawingEditorAnimator _coloringDrawingEditorAnimator;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IErrorHandler _errorHandler;
        
        private readonly ExecutionQueue _processSyncExecutionQueue;
        /// <summary>
        /// This counts ProcessAsync calls since the last sync attempt. It resets when an attempt
        /// starts, not when an attempt succeeds.
        /// </summary>
        private int _changesAfterSyncCount;
        /// <summary>
        /// This counts consecutive syncs that did not complete. It resets on success and when the
        /// limit triggers the error popup.
        /// </summary>
        private int _failedSyncsCount;

        public ColoringDrawingEditorSyncProcessor(ColoringEditorModel coloringColoringEditorModelModel,
            ColoringDrawingContext coloringDrawingContext,
            IColoringCommunicationService coloringCommunicationService,
            IColoringDrawingEditorPopupView coloringDrawingEditorPopupView,
            IOverlayFactory overlayFactory,
            IColoringDrawingEditorAnimator coloringDrawingEditorAnimator,
            IRewardsHandler rewardsHandler,
            IErrorHandler errorHandler)
        {
            _coloringEditorModel = coloringColoringEditorModelModel;
            _coloringDrawingContext = coloringDrawingContext;
            _coloringCommunicationService = coloringCommunicationService;
            _coloringDrawingEditorPopupView = coloringDrawingEditorPopupView;
            _overlayFactory = overlayFactory;
            _coloringDrawingEditorAnimator = coloringDrawingEditorAnimator;
            _rewardsHandler = rewardsHandler;
            _errorHandler = errorHandler;
            
            _processSyncExecutionQueue = new ExecutionQueue(1);
        }

        public void Dispose() => _processSyncExecutionQueue.Dispose();

        /// <summary>
        /// Every call passes through the single queue, so one call's counter updates and sync
        /// finish before the next call begins.
        /// </summary>
        public Task<IOperationResult<ColoringDrawingEditorSyncStatus>> ProcessAsync(ControllerBase controller, int coloringId, int drawingId, bool force, IViewContext viewContext,
            System.Threading.CancellationToken cancellationToken) => _processSyncExecutionQueue
                .ExecuteAsync(() => ProcessSyncIfRequiredAsync(controller, coloringId, drawingId, force, viewContext, cancellationToken), cancellationToken)
                .FlattenAsync();

        private async Task<IOperationResult<ColoringDrawingEditorSyncStatus>> ProcessSyncIfRequiredAsync(ControllerBase controller, int coloringId,
            int drawingId, bool force, IViewContext viewContext, System.Threading.CancellationToken cancellationToken)
        {
            // The counter increases even when the sync is skipped. With NumberOfAreasToSync set to
            // 5, calls 1 to 4 return Skipped and the fifth call syncs.
            _changesAfterSyncCount++;

            if (!ShouldRunSync(force, out var isTargetReached))
            {
                 return new OperationResult<ColoringDrawingEditorSyncStatus>(ColoringDrawingEditorSyncStatus.Skipped);   
            }
            
            // The reset comes before the attempt, so a failed sync also restarts the change count.
            _changesAfterSyncCount = 0;
            
            try
            {
                // Only when the target is reached do the overlay and the disabled interactions
                // wrap the sync. They are disposed when this using ends, which happens before the
                // finally block closes the rewards box.
                using (Using.Conditional(isTargetReached,
                    () => new CompositeDisposable(_overlayFactory.Show(viewContext, OverlaySettings.InvisibleOverlay),
                        _coloringDrawingEditorPopupView.DeactivateInteractions())))
                {
                    if (isTargetReached)
                    {
                        await _coloringDrawingEditorPopupView.RequestOpenMissionRewardsBoxAsync();

                        if (cancellationToken.IsCancellationRequested)
                        {
                            // On cancellation, the result is built without a status and the
                            // failure count is left unchanged.
                            return new OperationResult<ColoringDrawingEditorSyncStatus>();
                        }
                    }

                    // The painted areas are collected from the drawing view when the call is made,
                    // so later paints wait for the next sync.
                    var syncDrawingOperationResult = await controller.ProcessApiCallAsync(
                        _coloringCommunicationService.SyncDrawingAsync(coloringId, drawingId,
                            _coloringDrawingEditorPopupView.DrawingView.CollectPaintedAreas(), cancellationToken));

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return new OperationResult<ColoringDrawingEditorSyncStatus>();
                    }

                    if (syncDrawingOperationResult.IsCompleted)
                    {
                        var syncDrawingModel = syncDrawingOperationResult.Result;
                        // The mission is replaced, so the next ShouldRunSync checks against the
                        // server's current target.
                        _coloringDrawingContext.SaveSynchronized(syncDrawingModel.GameData, syncDrawingModel.Drawing);
                        _coloringDrawingContext.Mission = syncDrawingModel.Mission;

                        if (syncDrawingModel.Mission.WonRewardViewModels.Any())
                        {
                            await HandleRewardsAsync(controller, viewContext, cancellationToken);

                            if (cancellationToken.IsCancellationRequested)
                            {
                                return new OperationResult<ColoringDrawingEditorSyncStatus>();
                            }
                        }
                        
                        // Only a completed sync reaches this line, so any incomplete API result
                        // falls through to the failure counting below.
                        _failedSyncsCount = 0;

                        return new OperationResult<ColoringDrawingEditorSyncStatus>(ColoringDrawingEditorSyncStatus.Succeed);
                    }
                }
            }
            finally
            {
                // The box is closed only when it was opened for the target, and only when the sync
                // was not cancelled.
                if (isTargetReached && !cancellationToken.IsCancellationRequested)
                {
                    _coloringDrawingEditorPopupView.CloseMissionRewardsBox();
                }
            }

            // For example, with FailedSyncCount set to 3, failures 1 and 2 return Skipped. The
            // third failure shows the popup, returns Failed and resets the count to 0.
            _failedSyncsCount++;

            if (_failedSyncsCount >= _coloringEditorModel.FailedSyncCount)
            {
                _failedSyncsCount = 0;
                
                await HandleFailedSyncsErrorAsync(viewContext, cancellationToken);
                
                return new OperationResult<ColoringDrawingEditorSyncStatus>(ColoringDrawingEditorSyncStatus.Failed);
            }

            return new OperationResult<ColoringDrawingEditorSyncStatus>(ColoringDrawingEditorSyncStatus.Skipped);
        }

        private bool ShouldRunSync(bool force, out bool isTargetReached)
        {
            // For example, with a target of 20 and AreasPainted at 20, this is true unless the
            // drawing status is Submitted. Once the drawing is submitted, reaching the target no
            // longer forces a sync.
            isTargetReached = _coloringDrawingContext.AreasPainted >= _coloringDrawingContext.Mission.AreasPaintedTarget
                && (Models.Drawing.ColoringDrawingStatus)_coloringDrawingContext.Status != Models.Drawing.ColoringDrawingStatus.Submitted;
            
            // force or a reached target syncs at once; otherwise the count of accumulated changes
            // decides.
            return force
                || isTargetReached
                || _changesAfterSyncCount >= _coloringEditorModel.NumberOfAreasToSync;
        }

        /// <summary>
        /// The steps run in order: open the rewards box, animate the won reward views, then pass
        /// the won reward ids to the rewards handler with save-up, no-visualization settings.
        /// </summary>
        private Task HandleRewardsAsync(ControllerBase controller, IViewContext viewContext,
            System.Threading.CancellationToken cancellationToken) => 
            new Flow(cancellationToken, $"{nameof(ColoringDrawingEditorSyncProcessor)}.{nameof(HandleRewardsAsync)}")
                    .WithTask(_coloringDrawingEditorPopupView.OpenMissionRewardsBoxAsync)
                    .WithTask(() => _coloringDrawingEditorAnimator.AnimateMissionRewardsAsync(
                        _coloringDrawingEditorPopupView, _coloringDrawingContext.Mission.WonRewardViewModels, cancellationToken))
                    .WithTask(() => _rewardsHandler.HandleAsync(controller, _coloringDrawingContext.Mission.WonRewardModels.SelectArray(r => r.Id),
                        RewardsHandlerSettings.SaveUpNoVisualizationRewardsHandlerSettings, viewContext))
                    .Run();

        
        private async Task HandleFailedSyncsErrorAsync(IViewContext viewContext, System.Threading.CancellationToken cancellationToken)
        {
            // Interactions stay disabled until the error popup handling has finished.
            using (_coloringDrawingEditorPopupView.DeactivateInteractions())
            {
                var error = new ReportableError(Errors.ColoringFailedSyncsLimitExceededError, "");
                await _errorHandler.HandleWithErrorPopupAsync(error, viewContext, cancellationToken);
            }
        }
    }
}
