/*
 * Contract for revealing a pick on the server. It takes the slot module id, event request
 * arguments and a cancellation token, and returns spin result data in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Slots.Common.Networking;
using BB.Slots.Common.Networking.Models;
using Core;
using Ioc;

namespace BB.Slots.Features.PickGames.Common.Communication
{
    public interface IPickGameApi
    {
        Task<OperationResult<SpinResultDataModel>> RevealPickAsync(SlotModule moduleId, ProcessEventRequestArgs args, CancellationToken token);
    }
}
