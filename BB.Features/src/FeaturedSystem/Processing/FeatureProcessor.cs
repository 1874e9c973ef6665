/*
 * Runs a list of featured-system features in order during a controller's lifetime, sending
 * deep-link features and popups to their own processors. Queued calls take a one-slot semaphore,
 * so only one queued batch runs at a time, while immediate calls skip it. Each run walks a linked
 * list that grows when a controller injects further features. A run stops on cancellation or on an
 * interrupt result, then runs the continuation from that result. Cancellation comes from the
 * controller's stop token linked with a dispose token, which also blocks semaphore release and
 * late diagnostic reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Analytics;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Processing
{
    internal sealed class FeatureProcessor : IFeatureProcessor, IDisposable
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("FeatureProcessor");

        private readonly IFeaturedSystemRepository _featuredSystemRepository;
        private readonly IFeatureDeepLinkProcessor _featureDeepLinkProcessor;
        private readonly IFeaturePopupProcessor _featurePopupProcessor;
        private readonly IFeaturedSystemSettings _featuredSystemSettings;
        private readonly IFeaturedSystemDiagnosticAnalytics _featuredSystemDiagnosticAnalytics;
        private readonly IFeaturedSystemDiagnosticSettings _featuredSystemDiagnosticSettings;

        /// <summary>
        /// Initial count of one: queued batches wait for each other.
        /// </summary>
        private readonly SemaphoreSlim _processingFeaturesSemaphore;
        private readonly CancellationTokenSource _disposeTcs;
        private readonly CancellationToken _disposeToken;

        /// <summary>
        /// Text naming the batch that holds the semaphore, used only in log lines, including the
        /// warning when another batch has to wait.
        /// </summary>
        private string _processingFeaturesLockSource;

        public FeatureProcessor(
            IFeaturedSystemRepository featuredSystemRepository,
            IFeatureDeepLinkProcessor featureDeepLinkProcessor,
            IFeaturePopupProcessor featurePopupProcessor,
            IFeaturedSystemSettings featuredSystemSettings,
            IFeaturedSystemDiagnosticAnalytics featuredSystemDiagnosticAnalytics,
            IFeaturedSystemDiagnosticSettings featuredSystemDiagnosticSettings)
        {
            _featuredSystemRepository = featuredSystemRepository;
            _featureDeepLinkProcessor = featureDeepLinkProcessor;
            _featurePopupProcessor = featurePopupProcessor;
            _featuredSystemSettings = featuredSystemSettings;
            _featuredSystemDiagnosticAnalytics = featuredSystemDiagnosticAnalytics;
            _featuredSystemDiagnosticSettings = featuredSystemDiagnosticSettings;

            _disposeTcs = new CancellationTokenSource();
            _disposeToken = _disposeTcs.Token;
            _processingFeaturesSemaphore = new SemaphoreSlim(1);
        }

        public Task<bool> EnqueueFeaturesAndProcessAsync(ControllerBase controller, IEnumerable<FeatureModel> features,
            bool checkFeaturesInRepository = true,
            IViewContext viewContext = null)
        {
            return ProcessFeaturesAsync(controller, features, false, checkFeaturesInRepository, viewContext);
        }

        public Task<bool> ProcessFeaturesImmediatelyAsync(ControllerBase controller,
            IEnumerable<FeatureModel> features,
            IViewContext viewContext,
            bool checkFeaturesInRepository = true)
        {
            return ProcessFeaturesAsync(controller, features, true, checkFeaturesInRepository, viewContext);
        }

        private async Task<bool> ProcessFeaturesAsync(ControllerBase controller, IEnumerable<FeatureModel> features,
            bool processImmediately, bool checkFeaturesInRepository = true,
            IViewContext viewContext = null)
        {
            // A controller that is neither started nor starting contributes no stop token, so only
            // disposal can cancel this run.
            CancellationToken controllerToken = controller.State.In(ControllerState.STARTED, ControllerState.STARTING)
                ? controller.StopToken
                : CancellationToken.None;

            if (controllerToken.IsCancellationRequested || _disposeToken.IsCancellationRequested)
            {
                return false;
            }

            // Reached when the controller was not started or starting, or its stop token cannot be
            // cancelled; processing still goes on, and only a diagnostic event is sent.
            if (!controllerToken.CanBeCanceled)
            {
                var additionalInfo = $"Controller: {controller.GetType()}";
                _featuredSystemDiagnosticAnalytics.SendEvent("FEATURE_PROCESSOR_GOT_BROKEN_CONTROLLER", additionalInfo, string.Empty);
            }

            // Copied into a linked list so injected features can be inserted after the current
            // node while walking it; the caller's sequence is enumerated only here.
            var featureList = new LinkedList<FeatureModel>(features);

            // An empty input returns false without touching the semaphore.
            if (featureList.Count == 0)
            {
                Log.Info("No features to process");

                return false;
            }

            if (Log.IsTraceEnabled)
            {
                foreach (FeatureModel feature in featureList)
                {
                    Log.Trace(feature.ToString());
                }
            }

            Log.Info($"Processing features under controller {controller}. ProcessImmediately: {processImmediately}. " +
                     "Features:[" + string.Join(", ", featureList.Select(f => f.Id)) + "]");

            // Cancelling either the controller or this processor cancels the run; the linked
            // source is disposed when the call ends.
            using (var linkedTcs = CancellationTokenSource.CreateLinkedTokenSource(controllerToken, _disposeToken))
            {
                CancellationToken token = linkedTcs.Token;

                ProcessFeaturesResultInternal processFeatureResultInternal = processImmediately
                    ? await ProcessFeatureListAsync(controller, featureList, checkFeaturesInRepository, viewContext,
                        token)
                    : await ProcessFeaturesUnderSemaphoreAsync(controller, featureList, checkFeaturesInRepository,
                        viewContext, token);

                // A continuation returned by an interrupt is skipped if the run was cancelled.
                if (!token.IsCancellationRequested)
                {
                    await HandleContinuationTaskAsync(processFeatureResultInternal.ContinuationTaskFunc);
                }

                // True when at least one feature succeeded or a feature interrupted the batch.
                return processFeatureResultInternal.IsFeaturesSuccessfullyProcessed;
            }
        }

        private async Task<ProcessFeaturesResultInternal> ProcessFeaturesUnderSemaphoreAsync(ControllerBase controller,
            LinkedList<FeatureModel> featureList, bool checkFeaturesInRepository, IViewContext viewContext,
            CancellationToken token)
        {
            // Records whether WaitAsync succeeded, so the finally block releases only a slot this
            // call really holds.
            bool semaphoreAcquired = false;

            try
            {
                // Log hint only; the wait below happens either way.
                if (_processingFeaturesSemaphore.CurrentCount == 0)
                {
                    Log.Warn("Semaphore is already locked by " + _processingFeaturesLockSource);
                }

                Log.Info("Waiting semaphore");

                // If the token fires while waiting, this throws OperationCanceledException, which
                // is caught below and reported as Cancelled.
                await _processingFeaturesSemaphore.WaitAsync(token);
                semaphoreAcquired = true;

                // The token can fire right after the slot is taken; the slot is still released in
                // the finally block.
                if (token.IsCancellationRequested)
                {
                    return ProcessFeaturesResultInternal.Cancelled;
                }

                _processingFeaturesLockSource = $"{controller}, features:" +
                                                "[" + string.Join(", ", featureList.Select(f => f.Id)) + "]";

                Log.Info("Semaphore is locked by " + _processingFeaturesLockSource);

                return await ProcessFeatureListAsync(controller, featureList, checkFeaturesInRepository, viewContext,
                    token);
            }
            catch (OperationCanceledException)
            {
                Log.Info("Features processing canceled");

                return ProcessFeaturesResultInternal.Cancelled;
            }
            finally
            {
                // Dispose cancels the dispose token before disposing the semaphore, so Release is
                // skipped once that token is cancelled.
                if (semaphoreAcquired && !_disposeToken.IsCancellationRequested)
                {
                    Log.Info("Releasing semaphore");
                    _processingFeaturesSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Walks the list node by node and returns true if any feature succeeds. Each feature task
        /// is raced against the token, so a processor that ignores cancellation does not hold up
        /// the loop.
        /// </summary>
        private async Task<ProcessFeaturesResultInternal> ProcessFeatureListAsync(ControllerBase controller,
            LinkedList<FeatureModel> featureList, bool checkFeaturesInRepository, IViewContext viewContext,
            CancellationToken token)
        {
            bool processed = false;

            LinkedListNode<FeatureModel> featureNode = featureList.First;

            while (featureNode != null && !token.IsCancellationRequested)
            {
                FeatureModel feature = featureNode.Value;

                Task<ProcessFeatureResult> processFeatureTask =
                    ProcessSingleFeatureAsync(controller, feature, checkFeaturesInRepository, viewContext, token);

                // Completes when the token fires. The registration is removed right after the
                // race, so it cannot complete this source later.
                var tcs = new TaskCompletionSource<bool>();
                Task tokenTask = tcs.Task;

                using (token.Register(() => tcs.SetResult(true)))
                {
                    await Task.WhenAny(processFeatureTask, tokenTask);
                }

                // The feature task may still be running here; it is left alone and only watched
                // for a late diagnostic report.
                if (token.IsCancellationRequested)
                {
                    ReportIfProcessingTaskIsNotCancelled(controller, processFeatureTask, feature.Id);

                    break;
                }

                // The token has not fired, so WhenAny returned because the feature task finished;
                // Result does not block, but a faulted task rethrows here wrapped in an
                // AggregateException.
                ProcessFeatureResult processFeatureResult = processFeatureTask.Result;
                bool isFeatureSuccessfullyProcessed = processFeatureResult.IsFeatureSuccessfullyProcessed;

                processed |= isFeatureSuccessfullyProcessed;

                if (isFeatureSuccessfullyProcessed)
                {
                    // Only successful features are considered for expiry; failed ones stay in the
                    // repository.
                    HandlePersistence(feature);

                    switch (processFeatureResult.FeatureControllerResult)
                    {
                        // Injected features run next. Example: for the list [A, B] where A injects
                        // X with Preserve, the list becomes [A, X, A, B], so A runs again after X;
                        // without Preserve it becomes [A, X, B].
                        case FeatureControllerInjectResult
                        {
                            Feature: var injectedFeature,
                            Preserve: var preserveNextFeature
                        }:
                            Log.Info($"Feature [{injectedFeature.GetIdInfo()}] was injected");

                            if (preserveNextFeature)
                            {
                                LinkedListNode<FeatureModel> processedFeatureNode =
                                    featureList.AddAfter(featureNode, injectedFeature);

                                featureList.AddAfter(processedFeatureNode, feature);
                            }
                            else
                            {
                                featureList.AddAfter(featureNode, injectedFeature);
                            }

                            break;

                        // An interrupt ends the batch at once, skipping the remaining features,
                        // and hands its continuation to the caller.
                        case FeatureControllerInterruptResult interruptResult:
                            Log.Warn($"Feature [{feature.GetIdInfo()}] was interrupted." +
                                     " Finishing features processing.");

                            return new ProcessFeaturesResultInternal(true, interruptResult.ContinuationTaskFunc);
                    }
                }

                featureNode = featureNode.Next;
            }

            Log.Info("Features processing finished");

            // Normal end of the list or a cancelled loop: the continuation does nothing.
            return new ProcessFeaturesResultInternal(processed, () => Task.CompletedTask);
        }

        private async Task<ProcessFeatureResult> ProcessSingleFeatureAsync(ControllerBase controller,
            FeatureModel feature, bool checkFeatureInRepository, IViewContext viewContext, CancellationToken token)
        {
            string featureIdInfo = feature.GetIdInfo();

            Log.Info("Processing feature " + featureIdInfo);

            ProcessFeatureResult result =
                await ProcessSingleFeatureByCustomProcessorAsync(controller, feature, checkFeatureInRepository,
                    viewContext, token);

            // No outcome is logged for a cancelled run.
            if (!token.IsCancellationRequested)
            {
                Log.Info(result.IsFeatureSuccessfullyProcessed
                    ? "Processed feature " + featureIdInfo + " successfully"
                    : "Processed feature " + featureIdInfo + " failed");
            }

            return result;
        }

        private Task<ProcessFeatureResult> ProcessSingleFeatureByCustomProcessorAsync(ControllerBase controller,
            FeatureModel feature, bool checkFeatureInRepository, IViewContext viewContext, CancellationToken token)
        {
            // With the repository check on, a feature the repository no longer returns counts as
            // already processed and fails without reaching any processor.
            if (checkFeatureInRepository && !_featuredSystemRepository.TryGet(feature.Id, feature.Uid, out _))
            {
                Log.Info("Already processed feature " + feature.GetIdInfo());

                return Task.FromResult(ProcessFeatureResult.Failed);
            }

            // Deep links are checked first, so a deep-link feature that is also a popup goes to
            // the deep-link processor.
            if (feature.IsDeepLinkFeature())
            {
                return _featureDeepLinkProcessor.ProcessAsync(controller, feature, token);
            }

            if (feature.IsPopup)
            {
                return _featurePopupProcessor.ProcessAsync(controller, feature, viewContext, token);
            }

            // Features that are neither deep links nor popups fail.
            return Task.FromResult(ProcessFeatureResult.Failed);
        }

        private void HandlePersistence(FeatureModel feature)
        {
            // Expires deep-link features, features with a JoinBingoCityRoom or CitySelect event,
            // and popups with a GameInit or BackToLobby event; other successful features stay in
            // the repository.
            if (feature.IsDeepLinkFeature() ||
                feature.Events.Any(x => x.In(EventTrigger.JoinBingoCityRoom, EventTrigger.CitySelect)) ||
                (feature.Type == FeatureType.Popup &&
                 feature.Events.Any(x => x.In(EventTrigger.GameInit, EventTrigger.BackToLobby))))
            {
                Log.Info($"Expiring feature [{feature.GetIdInfo()}]");
                _featuredSystemRepository.Expire(feature);
            }
        }

        private Task HandleContinuationTaskAsync(Func<Task> continuationTaskFunc)
        {
            // When this setting is on, the caller's await also covers the continuation; otherwise
            // the continuation is started and left running.
            if (_featuredSystemSettings.AwaitContinuationTaskInFeatureProcessing)
            {
                return continuationTaskFunc.Invoke();
            }

            HandleContinuationTaskWithoutWaiting(continuationTaskFunc);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The continuation is started and not awaited by anyone; the caller gets no task for it.
        /// </summary>
        private static async void HandleContinuationTaskWithoutWaiting(Func<Task> continuationTaskFunc)
        {
            await continuationTaskFunc.Invoke();
        }

        /// <summary>
        /// Waits the estimated cancellation delay, then sends a diagnostic event unless the
        /// abandoned task ended in the Canceled state. A task that finished normally or faulted
        /// still triggers the event. Disposal during the wait ends the check silently.
        /// </summary>
        private async void ReportIfProcessingTaskIsNotCancelled(ControllerBase controller, Task processFeatureTask,
            ulong featureId)
        {
            if (processFeatureTask.IsCanceled || _disposeToken.IsCancellationRequested)
            {
                return;
            }

            try
            {
                await Task.Delay(_featuredSystemDiagnosticSettings.EstimatedCancellationDelayMs, _disposeToken);
            }
            catch (OperationCanceledException) when (_disposeToken.IsCancellationRequested)
            {
                return;
            }

            if (processFeatureTask.IsCanceled)
            {
                return;
            }

            var additionalInfo = $"Controller: {controller.GetType()}";

            _featuredSystemDiagnosticAnalytics.SendEvent("FEATURE_PROCESSING_IS_NOT_CANCELLED", additionalInfo,
                featureId.ToString());
        }

        /// <summary>
        /// Batch outcome plus the continuation to run after it. Cancelled is a shared failed result
        /// whose continuation does nothing.
        /// </summary>
        private sealed class ProcessFeaturesResultInternal
        {
            public static readonly ProcessFeaturesResultInternal Cancelled =
                new ProcessFeaturesResultInternal(false, () => Task.CompletedTask);

            public readonly bool IsFeaturesSuccessfullyProcessed;
            public readonly Func<Task> ContinuationTaskFunc;

            public ProcessFeaturesResultInternal(bool isFeatureSuccessfullyProcessed, Func<Task> continuationTaskFunc)
            {
                IsFeaturesSuccessfullyProcessed = isFeatureSuccessfullyProcessed;
                ContinuationTaskFunc = continuationTaskFunc;
            }
        }

        /// <summary>
        /// Cancels running batches first, so their finally blocks see the dispose token and skip
        /// releasing the semaphore disposed here.
        /// </summary>
        public void Dispose()
        {
            _disposeTcs.Cancel();
            _disposeTcs.Dispose();
            _processingFeaturesSemaphore.Dispose();
        }
    }
}
