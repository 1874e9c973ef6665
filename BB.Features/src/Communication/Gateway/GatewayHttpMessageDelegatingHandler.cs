/*
 * Wraps an inner HTTP handler so each request passes through the gateway middleware before and
 * after it is sent. The middleware prepares the request and then inspects the response. When it
 * reports a refreshed token, the handler rewrites the session token header from the shared server
 * session and sends the same request again.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Zuul.Gateway;

namespace BB.Features.Communication.Gateway
{
	public class GatewayHttpMessageDelegatingHandler : DelegatingHandler
	{
		private readonly IGatewayCommunicationMiddleware _gatewayCommunicationMiddleware;
		private readonly ServerSession _serverSession;

		public GatewayHttpMessageDelegatingHandler(
			HttpMessageHandler httpMessageHandler,
			IGatewayCommunicationMiddleware gatewayCommunicationMiddleware,
			ServerSession serverSession) : base(httpMessageHandler)
		{
			_gatewayCommunicationMiddleware = gatewayCommunicationMiddleware;
			_serverSession = serverSession;
		}

		protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
		{
			// Preparation runs before the first send only; the retry reuses the already prepared
			// request and changes just the token header.
			_gatewayCommunicationMiddleware.PrepareRequest(request);
			var response = await base.SendAsync(request, cancellationToken);
			var responseAction = await _gatewayCommunicationMiddleware.ProcessResponseAsync(response);
			// Only one retry is made, after the gateway renewed the token; the second response is returned whatever it contains.
			if (responseAction == GatewayProcessingResult.TokenRefreshed)
			{
				UpdateSessionToken(request);
				response = await base.SendAsync(request, cancellationToken);
			}

			return response;
		}

		private void UpdateSessionToken(HttpRequestMessage request)
		{
			// The old header is removed first because Add appends another value rather than
			// replacing it, which would leave the stale token beside the new one.
			request.Headers.Remove("sessionToken");
			request.Headers.Add("sessionToken", _serverSession.SessionToken);
		}
	}
}
