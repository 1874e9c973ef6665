/*
 * Wraps the OneRewardEx client behind IOneReward, turning its event-based replies into tasks. Init
 * and data retrieval each wait through WaitCallbackAsync for the next received or error event.
 * Popups wait for a close event, and popup calls are handed to the thread environment. Status and
 * exchange-rate members read the client's current response data directly, so they reflect the last
 * reply the client received.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using BB.Features.OneReward;
using Com.Cie;
using Com.Cie.Events;
using Com.Cie.One.Reward;
using Monosyne;
using Monosyne.Threading;

namespace BB.XA.OneReward
{
    public class AndroidOneReward : IOneReward
    {
        public event Action<int, int> StatusChanged = delegate {  };
        
        private readonly Activity _activity;
        private readonly IThreadEnvironment _threadEnvironment;

        public int StatusId => _oneReward.OneRewardResponseData.Status.StatusId;
        public long StatusPoints => _oneReward.OneRewardResponseData.Status.StatusPoints;
        public bool TotalRewardsAccountAttached => !string.IsNullOrEmpty(_oneReward.OneRewardResponseData.Status.TrAccountId);

        private readonly OneRewardEx _oneReward;

        public AndroidOneReward(Activity activity, IThreadEnvironment threadEnvironment)
        {
            _activity = activity;
            _threadEnvironment = threadEnvironment;
            _oneReward = new OneRewardEx();
            // Re-raises the client's status change, taking the previous status id from the change
            // event and the current id from the status.
            _oneReward.StatusChanged += e =>
            {
                StatusChanged(_oneReward.OneRewardResponseData.StatusChangeEvent.PreviousStatusId, _oneReward.OneRewardResponseData.Status.StatusId);
            };
        }

        public Task InitializeAsync(IOneRewardInitializationParams initParams, CancellationToken token)
        {
            // The handlers are attached before Init is called, so a reply raised during the call
            // itself is not missed.
            var completion = WaitCallbackAsync(token);
            _oneReward.Init(initParams.BaseUrl, initParams.ApplicationKey, initParams.UserId, initParams.SessionId, initParams.Currency, initParams.PlatformId, "en");
            return completion;
        }

        public Task UpdateAsync(CancellationToken token)
        {
            var completion = WaitCallbackAsync(token);
            _oneReward.RetrieveOneRewardData();
            return completion;
        }

        public Task ShowPopupAsync(CancellationToken token, string deeplink)
        {
            var tcs = new TaskCompletionSource<Unit>();
            // Cancelling the token completes the task as canceled; a later close event then has no
            // effect on it, since the TrySet calls ignore a completed task.
            var registration = token.Register(() => { tcs.TrySetCanceled(); });

            Action<Event> callback = null;
            callback = e =>
            {
                // Only the close notification completes the task; other popup data events are
                // ignored and leave the handler attached.
                if (e.Data.ToString() == "OneRewardPopupEvent.close")
                {
                    _oneReward.PopupDataReceived -= callback;
                    tcs.TrySetResult(Unit.Nothing);
                    registration.Dispose();
                }
            };
            _oneReward.PopupDataReceived += callback;

            _threadEnvironment.MarshalAsync(() => {
                try
                {
                    _oneReward.OpenPopup(_activity, deeplink);
                } catch(Exception e)
                {
                    // A failure opening the popup surfaces as a OneRewardException on the returned
                    // task rather than on the thread environment.
                    tcs.TrySetException(new OneRewardException(e.Message, e));
                }
            });

            return tcs.Task;
        }

        public void ClosePopup()
        {
            _threadEnvironment.MarshalAsync(() => { _oneReward.ClosePopup(); });
        }

        public int GetRewardCreditsForAmount(float amount)
        {
            return _oneReward.ExchangeRate.GetRewardCreditsForAmount(amount);
        }

        public int GetStatusPointsForAmount(float amount)
        {
            return _oneReward.ExchangeRate.GetStatusPointsForAmount(amount);
        }

        /// <summary>
        /// Scans from the last status backwards and returns the first one whose MinPoints the
        /// points reach. This picks the highest qualifying tier when statuses are sorted by
        /// ascending MinPoints; e.g. minimums 0, 100, 500 with 250 points give the second status.
        /// Points below every minimum, or an empty list, give 0.
        /// </summary>
        public int GetStatusIdByStatusPoints(long statusPoints)
        {
            var statuses = _oneReward.OneRewardResponseData.Config.Statuses;

            for (int i = statuses.Count - 1; i >= 0; i--)
            {
                var status = statuses[i];

                if (statusPoints >= status.MinPoints)
                {
                    return status.StatusId;
                }
            }

            return 0;
        }

        public StatusModel[] GetStatuses()
        {
            // A missing response gives an empty array rather than null.
            return _oneReward.OneRewardResponseData?.Config.Statuses
                .Select(s => new StatusModel(s.StatusId, s.StatusLabel)).ToArray() ?? new StatusModel[] {};
        }

        /// <summary>
        /// Completes on whichever of the next received or error events comes first; each handler
        /// detaches both so later events do not touch this task, and the error carries the code and
        /// its description.
        /// </summary>
        private Task WaitCallbackAsync(CancellationToken token)
        {
            var tcs = new TaskCompletionSource<Unit>();
            var registration = token.Register(() => { tcs.TrySetCanceled(); });

            Action<Event> received = null;
            Action<Event> errorOccured = null;

            received = e =>
            {
                _oneReward.DataReceived -= received;
                _oneReward.ErrorOccured -= errorOccured;

                tcs.TrySetResult(Unit.Nothing);
                registration.Dispose();
            };

            errorOccured = e =>
            {
                _oneReward.DataReceived -= received;
                _oneReward.ErrorOccured -= errorOccured;

                tcs.TrySetException(new OneRewardException($"Request to OneReward failed. Code = {e.ErrorCode}, Message = '{ErrorCodes.GetDescription(e.ErrorCode)}'"));
                registration.Dispose();
            };

            _oneReward.DataReceived += received;
            _oneReward.ErrorOccured += errorOccured;

            return tcs.Task;
        }
    }
}
