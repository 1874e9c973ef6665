/*
 * Drives the wheel mini-game through the slot service API's event channel, sending every request
 * to the same module id. Each operation starts waiting for an event result before sending the
 * process-event request, then returns that awaited result, or an empty result when the send
 * reports cancellation. Connect and complete send identical requests with no arguments, while
 * respin adds a one-element int array holding the respin id.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models;
using Core;

namespace BB.Slots.Common.Networking.Services
{
    public class WheelsServiceApi : IWheelsServiceApi
    {
        private const int WheelModuleId = 8;
        /// <summary>
        /// WheelRespin wraps this into the int array [1].
        /// </summary>
        private const int WheelRespinId = 1;

        private readonly ISlotServiceApi _slotServiceApi;

        public WheelsServiceApi(ISlotServiceApi slotServiceApi)
        {
            _slotServiceApi = slotServiceApi;
        }

        public async Task<OperationResult<SpinResultDataModel>> ConnectAsync(CancellationToken token)
        {
            var task = _slotServiceApi.WaitForEventResultAsync(token);
            var response = await _slotServiceApi.ProcessEventAsync(new ProcessEventRequest { ModuleId = WheelModuleId });
            // On cancellation the already started wait is not awaited; otherwise the event result
            // is returned whatever the send's completion state.
            return response.IsCancelled ? new OperationResult<SpinResultDataModel>() : await task;
        }

        public async Task<OperationResult<SpinResultDataModel>> RespinAsync(CancellationToken token)
        {
            var task = _slotServiceApi.WaitForEventResultAsync(token);
            var response = await _slotServiceApi.ProcessEventAsync(new ProcessEventRequest
            {
                ModuleId = WheelModuleId,
                Args = ProcessEventRequestArgs.WheelRespin(WheelRespinId)
            });
            return response.IsCancelled ? new OperationResult<SpinResultDataModel>() : await task;
        }

        /// <summary>
        /// Sends the same request as ConnectAsync, the wheel module with no arguments.
        /// </summary>
        public async Task<OperationResult<SpinResultDataModel>> CompleteAsync(CancellationToken token)
        {
            var task = _slotServiceApi.WaitForEventResultAsync(token);
            var response = await _slotServiceApi.ProcessEventAsync(new ProcessEventRequest { ModuleId = WheelModuleId });
            return response.IsCancelled ? new OperationResult<SpinResultDataModel>() : await task;
        }
    }
}
