/*
 * Sends two machine RPCs through a request conveyor, each request body supplied as a lambda.
 * Because the lambda reads the session id when the conveyor invokes it, the id is current at send
 * time rather than at method entry. The token call uses the conveyor's safe variant and returns a
 * uniform response wrapper, while the coins call returns the response type directly. Both RPC
 * addresses are static, so all instances share them, and each address holds its own server
 * communicator.
 */
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Slots.Common.Networking.Models;
using System.Threading.Tasks;
using Core.Http;

namespace BB.Slots.Common.Networking.Services
{
    public class SlotsMachineApi : ISlotsMachineApi
    {
        /// <summary>
        /// Only this RPC lists an allowed error code, 434; the coins RPC lists none.
        /// </summary>
        private static readonly RpcAddress GetIxtalorTokenRpc = new RpcAddress(new ServerCommunicator(), "slots/machine/getIxtalorToken", RequestPlacement.Full) { AllowedErrorCodes = new [] { 434L } };
        private static readonly RpcAddress GetFreeSpinsForeverCoinsRpc = new RpcAddress(new ServerCommunicator(), "slots/machine/getFsfCoins", RequestPlacement.Full);

        private readonly IRequestConveyor _conveyor;
        /// <summary>
        /// Session source read each time a request body is built.
        /// </summary>
        private readonly ServerSession _serverSession;

        public SlotsMachineApi(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
        }

        /// <summary>
        /// friendId is sent under the friendUserId field of the request.
        /// </summary>
        public async Task<UniformResponse<GetIxtalorTokenResponse>> GetIxtalorTokenAsync(
            int machineId, string joinSource, string friendId)
        {
            return await _conveyor.MakeRequestSafeAsync<GetIxtalorTokenResponse>(GetIxtalorTokenRpc, () =>
                new GetIxtalorTokenRequest
                {
                    machineId = machineId,
                    friendUserId = friendId,
                    joinSource = joinSource,
                    sid = _serverSession.SessionId
                }, new RequestExecutionParams(false));
        }

        /// <summary>
        /// The conveyor task is returned without awaiting, so this method adds no async state
        /// machine.
        /// </summary>
        public Task<GetFreeSpinsForeverCoinsResponse> GetFreeSpinsForeverCoinsAsync(int cityId, int betTier, int totalCoinsBet)
        {
            return _conveyor.MakeRequestAsync<GetFreeSpinsForeverCoinsResponse>(GetFreeSpinsForeverCoinsRpc, () =>
                new GetFreeSpinsForeverCoinsRequest { sid = _serverSession.SessionId, cityId = cityId, betTier = betTier, totalCoinsBet = totalCoinsBet },
                new RequestExecutionParams(false));
        }
    }
}
