/*
 * Wraps the "user/updateIdfaTrackingStatus" RPC. UpdateIdfaTrackingStatusAsync gives the request
 * conveyor a factory that builds the DTO from the current server session ID and the status string,
 * then returns the conveyor's task.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.Communication.Common.Model;

namespace BB.Features.Idfa.Communication
{
    internal class IdfaApi : IIdfaApi
    {
        private readonly IRequestConveyor _conveyor;
        private readonly ServerSession _serverSession;
        /// <summary>
        /// Created once per IdfaApi instance, each with its own ServerCommunicator.
        /// </summary>
        private readonly RpcAddress _updateStatusRpc = new RpcAddress(new ServerCommunicator(), "user/updateIdfaTrackingStatus");

        public IdfaApi(IRequestConveyor conveyor, ServerSession serverSession)
        {
            _conveyor = conveyor;
            _serverSession = serverSession;
        }

        public Task UpdateIdfaTrackingStatusAsync(string status)
        {
            // Passing a factory rather than a ready DTO means the session ID is read when the
            // conveyor invokes it, not when this method is called.
            UpdateIdfaTrackingStatusDto RequestDtoFactory()
            {
                return new UpdateIdfaTrackingStatusDto
                {
                    sid = _serverSession.SessionId,
                    status = status
                };
            }

            // The response is typed as object and is not read here; callers can only await
            // completion.
            return _conveyor.MakeRequestAsync<object>(_updateStatusRpc, RequestDtoFactory, new RequestExecutionParams(false));
        }
    }
}
