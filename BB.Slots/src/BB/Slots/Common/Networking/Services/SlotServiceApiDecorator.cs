/*
 * Wraps another slot service API and forwards every call to it, adding post-processing only to the
 * spin and event-result methods. When such a result completes without cancellation, the first
 * action carrying a pending event id is resolved by sending a process-event request for that id
 * and waiting for the frame with the same id, which is then appended to the result's frames. All
 * frames and actions of the result are then handed to the response data collector one at a time.
 * Spin results also get one payday consume reward relabelled before collection.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Models.Rewards;
using BB.Slots.Common.Networking.Dto.SpinResult;
using BB.Slots.Common.Networking.Models;
using BB.Utils;
using Core;

namespace BB.Slots.Common.Networking.Services
{
    public class SlotServiceApiDecorator : ISlotServiceApi
    {
        /// <summary>
        /// Frames are collected for both rewards and features, actions only for rewards.
        /// </summary>
        private static readonly ResponseDataCollectorSettings CollectFrameDataSettings =
            ResponseDataCollectorSettings.CollectRewards | ResponseDataCollectorSettings.CollectFeatures;

        private static readonly ResponseDataCollectorSettings CollectActionDataSettings = ResponseDataCollectorSettings.CollectRewards;
        /// <summary>
        /// Inner API that receives every call; this class changes results only by mutating them in
        /// place.
        /// </summary>
        private readonly ISlotServiceApi _service;

        private readonly IResponseDataCollector _responseDataCollector;

        public SlotServiceApiDecorator(ISlotServiceApi service, IResponseDataCollector responseDataCollector)
        {
            _service = service;
            _responseDataCollector = responseDataCollector;
        }

        public void SetSlotParams(string version)
        {
            _service.SetSlotParams(version);
        }

        public Task<OperationResult<SlotDataModel>> GetSlotDataAsync(CancellationToken timeoutToken, CancellationToken stopToken)
        {
            return _service.GetSlotDataAsync(timeoutToken, stopToken);
        }

        /// <summary>
        /// Always returns the inner response object itself; the steps below only alter its Result.
        /// </summary>
        public async Task<OperationResult<SpinResultDataModel>> SpinAsync(SpinRequest request, CancellationToken token)
        {
            OperationResult<SpinResultDataModel> response = await _service.SpinAsync(request, token);
            // A cancelled token or an incomplete response is returned untouched, with no
            // collection at all.
            if (token.IsCancellationRequested || !response.IsCompleted)
            {
                return response;
            }

            var result = response.Result;
            if (result != null)
            {
                FrameDto collectedFrame = null;
                if (!result.actions.IsNullOrEmpty())
                {
                    // Only the first action with non-empty xpRewards is checked, and inside it
                    // only the first user-XP pending payday consume with a negative amount; e.g.
                    // an amount of -50 qualifies, 0 does not.
                    var paydayAction = result.actions.FirstOrDefault(a => !a.xpRewards.IsNullOrEmpty());
                    var paydayConsume = paydayAction?.xpRewards.FirstOrDefault(r =>
                        r.type_id == RewardType.UserXP && r.event_id == RewardEvent.PendingConsumePayday && r.amount < 0);
                    if (paydayConsume != null)
                    {
                        // The event id is rewritten in place before collection, so the collector
                        // sees the NotMain event; the event-result method has no such step.
                        paydayConsume.event_id = RewardEvent.PendingConsumePaydayNotMain;
                    }
                    // Only the first action with a positive pendingEvent is resolved; any later
                    // ones keep their ids.
                    var pendingEventAction = result.actions.FirstOrDefault(a => a.pendingEvent > 0);
                    if (pendingEventAction != null)
                    {
                        // A full nested request and event round trip is awaited before this spin
                        // result is returned.
                        var pendingEventFrameResponse = await GetPendingFrameAsync(
                            pendingEventAction.pendingEvent, token);
                        if (pendingEventFrameResponse.IsCompleted)
                        {
                            // A null frames array becomes an empty list, so the fetched frame then
                            // stands alone; otherwise existing frames keep their order and the new
                            // one goes last.
                            result.frames = (result.frames?.ToList() ?? new System.Collections.Generic.List<FrameDto>())
                                .Append(pendingEventFrameResponse.Result).ToArray();
                            // Zeroing the id marks the event resolved in the returned result; if
                            // the frame could not be fetched the id stays positive.
                            pendingEventAction.pendingEvent = 0;
                            // Remembered so ProcessRewardsAsync skips it, because the nested
                            // WaitForEventResultAsync call already collected it.
                            collectedFrame = pendingEventFrameResponse.Result;
                        }
                    }
                }
                // Collection is skipped if cancellation arrived during the pending-event step;
                // WaitForEventResultAsync does not make this check.
                if (!token.IsCancellationRequested)
                {
                    await ProcessRewardsAsync(result, collectedFrame);
                }
            }
            return response;
        }

        public Task<IOperationResult> ProcessEventAsync(ProcessEventRequest request)
        {
            return _service.ProcessEventAsync(request);
        }

        /// <summary>
        /// Same flow as SpinAsync without the payday relabel. GetPendingFrameAsync calls back into
        /// this method, so a pending event inside the nested result is resolved the same way, one
        /// level deeper.
        /// </summary>
        public async Task<OperationResult<SpinResultDataModel>> WaitForEventResultAsync(CancellationToken token)
        {
            OperationResult<SpinResultDataModel> response = await _service.WaitForEventResultAsync(token);
            if (token.IsCancellationRequested || !response.IsCompleted)
            {
                return response;
            }

            var result = response.Result;
            if (result != null)
            {
                FrameDto collectedFrame = null;
                if (!result.actions.IsNullOrEmpty())
                {
                    var pendingEventAction = result.actions.FirstOrDefault(a => a.pendingEvent > 0);
                    if (pendingEventAction != null)
                    {
                        var pendingEventFrameResponse = await GetPendingFrameAsync(
                            pendingEventAction.pendingEvent, token);
                        if (pendingEventFrameResponse.IsCompleted)
                        {
                            result.frames = (result.frames?.ToList() ?? new System.Collections.Generic.List<FrameDto>())
                                .Append(pendingEventFrameResponse.Result).ToArray();
                            pendingEventAction.pendingEvent = 0;
                            collectedFrame = pendingEventFrameResponse.Result;
                        }
                    }
                }
                // Runs whenever the result is non-null, even if the token was cancelled while
                // fetching the pending frame.
                await ProcessRewardsAsync(response.Result, collectedFrame);
            }
            return response;
        }

        public Task<Payloads.RoomUserInfo[]> WaitForUsersAsync(CancellationToken token)
        {
            return _service.WaitForUsersAsync(token);
        }

        public void Disconnect()
        {
            _service.Disconnect();
        }

        public void SubscribeOnMessages()
        {
            _service.SubscribeOnMessages();
        }

        public void UnsubscribeFromMessages()
        {
            _service.UnsubscribeFromMessages();
        }

        /// <summary>
        /// The wait is started before the request is sent, so the listener exists when the request
        /// goes out. Returns a result built without a frame when the send fails, the token is
        /// cancelled, or no frame id matches.
        /// </summary>
        private async Task<OperationResult<FrameDto>> GetPendingFrameAsync(int eventId, CancellationToken token)
        {
            var eventResultOperation = WaitForEventResultAsync(token);
            var processEventResult = await _service.ProcessEventAsync(new ProcessEventRequest {ModuleId = eventId});
            if (processEventResult.IsCompleted && !token.IsCancellationRequested)
            {
                // The returned result has already gone through reward collection inside the nested
                // call, so the outer call leaves the appended frame out of its own collection.
                var eventResult = await eventResultOperation;
                if (eventResult.IsCompleted && !token.IsCancellationRequested)
                {
                    // The frame whose id equals the sent module id is picked; e.g. pendingEvent 8
                    // selects the frame with id 8, while other frames of that nested result stay
                    // out of the outer result.
                    var frame = eventResult.Result?.frames?.FirstOrDefault(f => f.id == eventId);
                    if (frame != null)
                    {
                        return new OperationResult<FrameDto>(frame);
                    }
                }
            }
            return new OperationResult<FrameDto>();
        }

        /// <summary>
        /// Collection is awaited one item at a time, frames first and then actions, so the
        /// collector sees them in server order. A frame already collected is left out.
        /// </summary>
        private async Task ProcessRewardsAsync(SpinResultDataModel response, FrameDto collectedFrame)
        {
            if (response.frames != null)
            {
                // A null collectedFrame lets every frame through.
                foreach (FrameDto frame in response.frames.Where(f => collectedFrame == null || f != collectedFrame))
                {
                    await _responseDataCollector.CollectAsync(frame, CollectFrameDataSettings);
                }
            }
            if (response.actions != null)
            {
                foreach (ActionDto action in response.actions)
                {
                    await _responseDataCollector.CollectAsync(action, CollectActionDataSettings);
                }
            }
        }
    }
}
