/*
 * Sends the three wheel-of-offers actions (accept, decline, skip) through the request conveyor to
 * an endpoint string the caller supplies. Each call sends the same body: the current session id
 * and the wheel id. Only accept reads a typed response with rewards. Decline and skip read the
 * reply as a plain object.
 */
using System.Threading.Tasks;
using ApiCommunication.API.Infra;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Features.WheelOfOffers.Api.Dto;

namespace BB.Features.WheelOfOffers.Api
{
	public class WheelOfOffersApi : IWheelOfOffersApi
	{
		private readonly ServerSession _serverSession;
		private readonly IRequestConveyor _conveyor;

		public WheelOfOffersApi(ServerSession serverSession, IRequestConveyor conveyor)
		{
			_serverSession = serverSession;
			_conveyor = conveyor;
		}

		public Task<WooAcceptResponse> AcceptAsync(int wheelId, string endpoint)
		{
			// A local factory instead of a built object. The session id is read each time the
			// conveyor invokes Request, not when AcceptAsync is called.
			object Request() => new WooBaseRequest
			{
				sid = _serverSession.SessionId,
				wheel_id = wheelId
			};

			return _conveyor.MakeRequestAsync<WooAcceptResponse>(Resolve(endpoint), Request, new RequestExecutionParams(false));
		}

		public Task DeclineAsync(int wheelId, string endpoint)
		{
			object Request() => new WooBaseRequest
			{
				sid = _serverSession.SessionId,
				wheel_id = wheelId
			};

			return _conveyor.MakeRequestAsync<object>(Resolve(endpoint), Request, new RequestExecutionParams(false));
		}

		public Task SkipAsync(int wheelId, string endpoint)
		{
			object Request() => new WooBaseRequest 
			{ 
				sid = _serverSession.SessionId, 
				wheel_id = wheelId 
			};

			return _conveyor.MakeRequestAsync<object>(Resolve(endpoint), Request, new RequestExecutionParams(false));
		}

		/// <summary>
		/// Builds a new ServerCommunicator and RpcAddress on every call. Nothing is cached between
		/// requests.
		/// </summary>
		private RpcAddress Resolve(string endpoint) => new RpcAddress(new ServerCommunicator(), endpoint);
	}
}
