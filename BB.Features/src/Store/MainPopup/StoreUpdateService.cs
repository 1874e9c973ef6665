/*
 * Refreshes the store model on request and reports each outcome through events. Initialize must
 * run first: it stores the view, model, context and token, and sets an already completed
 * completion source so that no update counts as in progress. RequestUpdate drops requests while an
 * update runs and records the reason while locks are held; otherwise it runs
 * UpdateStoreModelAsync. That method shows the spinner, runs the check-update command and
 * completes the source with true on success or false on cancellation. Releasing the last lock
 * replays a recorded reason.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Store.Analytics;
using BB.Features.Store.Commands;
using BB.Features.Store.Models;
using BB.Features.Store.MainPopup.Views;
using Core;
using Monosyne.Utils;

namespace BB.Features.Store.MainPopup
{
    internal class StoreUpdateService : IStoreUpdateService, IStoreUpdateRequestAggregator
    {
        private readonly IStoreAnalytics _storeAnalytics;
        private readonly IStoreCheckUpdateCommand _storeCheckUpdateCommand;

        private StoreModel _storeModel;
        private IStorePopupView _popupView;
        private IViewContext _viewContext;
        private CancellationToken _token;

        private StoreUpdatingReason? _currentUpdateReason;
        /// <summary>
        /// A completed task means no update is running. A new source is created for each update, so
        /// WaitForActiveUpdateToCompleteAsync returns the source that is current when it is called.
        /// </summary>
        private TaskCompletionSource<bool> _updateTaskCompletionSource;

        /// <summary>
        /// Number of LockUpdate handles not yet disposed. Requests are deferred while it is above
        /// zero.
        /// </summary>
        private int _lockCounter;

        public event Action<bool, StoreModel> StoreUpdated = delegate { };
        public event Action UpdateStarted = delegate { };

        public StoreUpdateService(IStoreAnalytics storeAnalytics, IStoreCheckUpdateCommand storeCheckUpdateCommand)
        {
            _storeAnalytics = storeAnalytics;
            _storeCheckUpdateCommand = storeCheckUpdateCommand;
        }

        public bool IsUpdateRequestedOrInProgress => IsUpdateRequested || IsUpdateInProgress;
        private bool IsUpdateRequested => _currentUpdateReason.HasValue;
        private bool IsUpdateLocked => _lockCounter > 0;
        /// <summary>
        /// Initialize must have run first, because the source is null until it assigns one.
        /// </summary>
        private bool IsUpdateInProgress => !_updateTaskCompletionSource.Task.IsCompleted;

        public void Initialize(
            IStorePopupView popupView, StoreModel storeModel, IViewContext viewContext, CancellationToken token)
        {
            _popupView = popupView;
            _storeModel = storeModel;
            _viewContext = viewContext;
            _token = token;
            _updateTaskCompletionSource = new TaskCompletionSource<bool>();
            _updateTaskCompletionSource.SetResult(true);
            _currentUpdateReason = null;
            _lockCounter = 0;
        }

        public void DeInitialize()
        {
            _popupView = null;
            _viewContext = null;
        }

        public Task WaitForActiveUpdateToCompleteAsync()
        {
            return _updateTaskCompletionSource.Task;
        }

        /// <summary>
        /// Callers cannot await this. Use WaitForActiveUpdateToCompleteAsync to observe when the
        /// update completes.
        /// </summary>
        public async void RequestUpdate(StoreUpdatingReason updatingReason)
        {
            if (IsUpdateInProgress)
            {
                return;
            }

            if (IsUpdateLocked)
            {
                // Only the latest reason is kept. For example, SaleExpired followed by
                // StatusBoostExpired under a lock yields a single update reported as
                // StatusBoostExpired.
                _currentUpdateReason = updatingReason;
                return;
            }

            await UpdateStoreModelAsync(updatingReason);
        }

        public IDisposable LockUpdate()
        {
            // Example: with two handles taken the counter is 2. Disposing one brings it to 1 and
            // nothing happens. Disposing the other brings it to 0 and replays any recorded
            // request.
            _lockCounter++;

            return new DisposableSource(() =>
            {
                _lockCounter--;

                if (_lockCounter == 0)
                {
                    TriggerLockedUpdateRequest();
                }
            });
        }

        private async void TriggerLockedUpdateRequest()
        {
            if (!IsUpdateRequested)
            {
                return;
            }

            await UpdateStoreModelAsync(_currentUpdateReason.Value);
        }

        private async Task UpdateStoreModelAsync(StoreUpdatingReason updatingReason)
        {
            // Returning here leaves the previous, already completed source in place, so waiters
            // see that earlier result.
            if (_token.IsCancellationRequested)
            {
                return;
            }

            UpdateStarted();
            // Clearing the reason and replacing the source before the first await makes
            // IsUpdateInProgress true until SetResult runs, so RequestUpdate calls in between are
            // ignored.
            ResetLastUpdateState();
            OperationResult<StoreModel> result;
            using (_popupView.ShowSpinnerOverlay())
            {
                _storeAnalytics.SendStoreIsUpdating(updatingReason);
                result = await _storeCheckUpdateCommand.ExecuteAsync(
                    _storeModel.SessionUuid, _storeModel.GetCouponUuids(), _viewContext, _token);
                // On token cancellation the source completes with false and no StoreUpdated event
                // fires. Returning leaves the using block, so the spinner still hides.
                if (_token.IsCancellationRequested)
                {
                    _updateTaskCompletionSource.SetResult(false);
                    return;
                }
            }

            // A cancelled command result is reported as StoreUpdated(false, null), and the
            // previous model is kept.
            if (result.IsCancelled)
            {
                _updateTaskCompletionSource.SetResult(false);
                StoreUpdated(false, null);
            }
            else
            {
                _storeModel = result.Result;
                _updateTaskCompletionSource.SetResult(true);
                StoreUpdated(true, _storeModel);
            }
        }

        private void ResetLastUpdateState()
        {
            _currentUpdateReason = null;
            _updateTaskCompletionSource = new TaskCompletionSource<bool>();
        }
    }
}
