/*
 * Pings the server's health endpoint through the request conveyor and returns the raw ApiResponse
 * wrapper rather than only the parsed body. The ping address sets IgnoreErrorCodes. The request
 * carries the current session id, read when the conveyor builds it.
 */
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication.Health.Model;
using Core.Http;
using System.Threading.Tasks;

namespace BB.Features.Communication.Health
{
	public class HealthApi : IHealthApi
	{
		private static readonly RpcAddress PingRpc = new RpcAddress(new ServerCommunicator(), "health/ping")
		{
			IgnoreErrorCodes = true
		};

		private readonly ServerSession _serverSession;
		private readonly IRequestConveyor _conveyor;

		public HealthApi(
			ServerSession serverSession,
			IRequestConveyor conveyor)
		{
			_serverSession = serverSession;
			_conveyor = conveyor;
		}

		public async Task<ApiResponse<PingResponse>> PingAsync()
		{
			return await _conveyor.MakeRawRequestAsync<PingResponse>(
				PingRpc,
				() => new PingRequest { sid = _serverSession.SessionId },
				new RequestExecutionParams(false));
		}
	}
}
