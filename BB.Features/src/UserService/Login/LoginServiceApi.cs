/*
 * Sends login and token-refresh calls to the login service as JSON POST requests through an
 * injected request conveyor. Each public method copies its arguments into a request object, sets
 * the JSON media type and serializer on that endpoint's static RpcAddress, and hands the conveyor
 * a factory that returns the body. Both calls use a 30-second timeout from the address, pass
 * CancellationToken.None, and tell the conveyor not to update the session.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.UserService.Login.Model;
using ApiCommunication.API.Infra.Communicators;
using ApiCommunication.API.Infra.Conveyor;
using ApiCommunication.Network;
using Newtonsoft.Json;

namespace BB.Features.UserService.Login
{
    public class LoginServiceApi : ILoginServiceApi
	{
		public LoginServiceApi(IRequestConveyor conveyor)
		{
			_conveyor = conveyor;
		}

		/// <summary>
		/// Only loginToken sets this request apart from a refresh; the other seven values describe
		/// the client and go into the body unchanged.
		/// </summary>
		public Task<LoginResponse> LoginAsync(string loginToken, string clientType, string clientVersion,
            string clientLanguage, string timeZone, string platformType, string containerType, string marketType)
        {
			LoginRequest requestBody = new LoginRequest
            {
                clientType = clientType,
                clientVersion = clientVersion,
                clientLanguage = clientLanguage,
                loginToken = loginToken,
                timeZone = timeZone,
                containerType = containerType,
                platformType = platformType,
                marketType = marketType
            };

            // The address is static, so this serializer setup applies to every instance; each call
            // sets the same values again before sending.
            LoginRpcAddress.MediaType = "application/json";
            LoginRpcAddress.CreateQuery = JsonConvert.SerializeObject;
            // The body is handed over as a lambda that returns the prepared object. The session is
            // left alone here; the refresh path in RefreshSessionTokenService stores returned
            // tokens itself through ServerSession.UpdateSession.
            return _conveyor.MakeRequestAsync<LoginResponse>(LoginRpcAddress, () => requestBody, new RequestExecutionParams(shouldUpdateSession: false), CancellationToken.None);
        }

        public Task<RefreshResponse> RefreshAsync(string refreshToken, string clientType, string clientVersion, string clientLanguage, string timeZone, string platformType, string containerType, string marketType)
        {
            var requestBody = new RefreshRequestBody
            {
                clientType = clientType,
                clientVersion = clientVersion,
                clientLanguage = clientLanguage,
                refreshToken = refreshToken,
                timeZone = timeZone,
                containerType = containerType,
                platformType = platformType,
                marketType = marketType
            };

			RefreshRpcAddress.MediaType = "application/json";
			RefreshRpcAddress.CreateQuery = JsonConvert.SerializeObject;
            return _conveyor.MakeRequestAsync<RefreshResponse>(RefreshRpcAddress, () => requestBody, new RequestExecutionParams(shouldUpdateSession: false), CancellationToken.None);
        }

        /// <summary>
        /// Both addresses put the endpoint path in the URL and send as POST to the v2 login-service
        /// routes.
        /// </summary>
        private static readonly RpcAddress LoginRpcAddress = new RpcAddress(new PlainServerCommunicator(), "login-service/v2/login", Core.Http.RequestPlacement.Url, Telrania.Http.Request.HttpMethod.POST).WithTimeout(TimeSpan.FromSeconds(30));
        private static readonly RpcAddress RefreshRpcAddress = new RpcAddress(new PlainServerCommunicator(), "login-service/v2/refresh", Core.Http.RequestPlacement.Url, Telrania.Http.Request.HttpMethod.POST).WithTimeout(TimeSpan.FromSeconds(30));
        
        private readonly IRequestConveyor _conveyor;
    }
}
