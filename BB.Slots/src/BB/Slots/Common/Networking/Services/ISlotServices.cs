/*
 * Groups two service interfaces and a set of command names. The machine API fetches an Ixtalor
 * token and free spins forever coins. The wheels API's connect, respin and complete calls each
 * return spin result data. ServiceCommands holds the string command names for spin and process
 * event.
 */
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Slots.Common.Networking.Models;
using Core;

namespace BB.Slots.Common.Networking.Services
{
    public interface ISlotsMachineApi
    {
        Task<UniformResponse<GetIxtalorTokenResponse>> GetIxtalorTokenAsync(int machineId, string joinSource, string friendId);
        Task<GetFreeSpinsForeverCoinsResponse> GetFreeSpinsForeverCoinsAsync(int cityId, int betTier, int totalCoinsBet);
    }

    public interface IWheelsServiceApi
    {
        Task<OperationResult<SpinResultDataModel>> ConnectAsync(CancellationToken token);
        Task<OperationResult<SpinResultDataModel>> RespinAsync(CancellationToken token);
        Task<OperationResult<SpinResultDataModel>> CompleteAsync(CancellationToken token);
    }
    
    public static class ServiceCommands
    {
        public const string Spin = "ROTELLE_SPIN";
        public const string ProcessEvent = "ROTELLE_PROCESS_EVENT";
    }
}
