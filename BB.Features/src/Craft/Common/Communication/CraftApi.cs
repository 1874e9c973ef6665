/*
 * Sends the three craft requests (open, spend symbols and close) through the request conveyor to
 * fixed RPC endpoints routed to the current shard. Each method gives the conveyor a factory lambda
 * instead of a ready request, so the session id is read from ServerSession only when the conveyor
 * invokes that factory. Every call carries only the craft id besides the session id, and all three
 * pass the same execution parameters. The typed response goes back to CraftCommunicationService,
 * which converts it.
 */
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Craft.Common.Communication.Contract;
using BB.Features.SaveUpGame.Common;
using Core.Http;

namespace BB.Features.Craft.Common.Communication
{
    internal class CraftApi : ICraftApi
    {
        private readonly ServerSession _serverSession;
        private readonly global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor _requestConveyor;

        public CraftApi(ServerSession serverSession, global::ApiCommunication.API.Infra.Conveyor.IRequestConveyor conveyor)
        {
            _serverSession = serverSession;
            _requestConveyor = conveyor;
        }

        public Task<CraftOpenResponseDto> OpenAsync(int craftId)
        {
            // The lambda captures _serverSession, not its current SessionId, so a session id that
            // changes before the conveyor builds the request is still picked up.
            return _requestConveyor.MakeRequestAsync<CraftOpenResponseDto>(OpenRpc, () => new CraftRequestDto
            {
                sid = _serverSession.SessionId,
                craftId = craftId
            }, new global::ApiCommunication.API.Infra.Conveyor.RequestExecutionParams(false));
        }

        public Task<CraftSpendResponseDto> SpendAsync(int craftId)
        {
            return _requestConveyor.MakeRequestAsync<CraftSpendResponseDto>(SpendRpc, () => new CraftRequestDto
            {
                sid = _serverSession.SessionId,
                craftId = craftId
            }, new global::ApiCommunication.API.Infra.Conveyor.RequestExecutionParams(false));
        }

        public Task<CraftCloseResponseDto> CloseAsync(int craftId)
        {
            return _requestConveyor.MakeRequestAsync<CraftCloseResponseDto>(CloseRpc, () => new CraftRequestDto
            {
                sid = _serverSession.SessionId,
                craftId = craftId
            }, new global::ApiCommunication.API.Infra.Conveyor.RequestExecutionParams(false));
        }

        #region rpc

        /// <summary>
        /// Static descriptors shared by every CraftApi instance. Each one holds its own
        /// ServerCommunicator, built once when the type is initialised.
        /// </summary>
        private static readonly RpcAddress OpenRpc = new RpcAddress(
            new ServerCommunicator(),
            "craft/open",
            RequestPlacement.ToCurrentShard
        );

        /// <summary>
        /// The spend path is craft/spendSymbols, not craft/spend; it backs SpendSymbolsAsync in the
        /// communication service.
        /// </summary>
        private static readonly RpcAddress SpendRpc = new RpcAddress(
            new ServerCommunicator(),
            "craft/spendSymbols",
            RequestPlacement.ToCurrentShard
        );

        private static readonly RpcAddress CloseRpc = new RpcAddress(
            new ServerCommunicator(),
            "craft/close",
            RequestPlacement.ToCurrentShard
        );

        #endregion
    }
}
