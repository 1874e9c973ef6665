/*
 * Talks to the slot service: it sets a version string, and it gets slot data, spins, processes
 * events and waits for event results or room users as awaitable calls. Fetching slot data takes
 * separate timeout and stop tokens, and message subscription can be switched on and off.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Slots.Common.Networking.Services
{
    public interface ISlotServiceApi
    {
        void SetSlotParams(string version);
        Task<OperationResult<Models.SlotDataModel>> GetSlotDataAsync(CancellationToken timeoutToken,
            CancellationToken stopToken);

        Task<OperationResult<Models.SpinResultDataModel>> SpinAsync(Models.SpinRequest request, CancellationToken token);
        Task<IOperationResult> ProcessEventAsync(Models.ProcessEventRequest request);
        Task<OperationResult<Models.SpinResultDataModel>> WaitForEventResultAsync(CancellationToken token);
        Task<Payloads.RoomUserInfo[]> WaitForUsersAsync(CancellationToken token);

        void Disconnect();
        void SubscribeOnMessages();
        void UnsubscribeFromMessages();
    }
}
