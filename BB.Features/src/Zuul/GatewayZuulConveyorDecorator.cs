/*
 * Decorator that attaches the session token to Zuul requests and retries once after the gateway
 * reports an expired token. When the login service is disabled, requests pass straight through.
 * Otherwise the sessionToken header is set and one of two paths runs, depending on
 * ExpectNonSuccessStatusCode. One path inspects an error object returned as data; the other
 * inspects a 401 delivered as an exception. In both, a TokenRefreshed result from
 * IGatewayErrorProcessor re-reads the token and repeats the request exactly once.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.ApiCommunication;
using BB.ApiCommunication.Utils;
using BB.Features.Communication;
using BB.Features.UserService.Login;
using BB.Features.Zuul.Gateway;
using Core;
using Telrania.Http.Exceptions;

namespace BB.Features.Zuul
{
    public class GatewayZuulConveyorDecorator : IZuulRequestConveyor
    {
        private readonly IZuulRequestConveyor _zuulRequestConveyor;
        private readonly IDtoFormatter _dtoFormatter;
        private readonly ILoginServiceSettings _loginServiceSettings;
        private readonly ServerSession _serverSession;
        private readonly IGatewayErrorProcessor _gatewayErrorProcessor;

        public GatewayZuulConveyorDecorator(IZuulRequestConveyor zuulRequestConveyor,
            IDtoFormatter dtoFormatter,
            ILoginServiceSettings loginServiceSettings,
            ServerSession serverSession,
            IGatewayErrorProcessor gatewayErrorProcessor)
        {
            _zuulRequestConveyor = zuulRequestConveyor;
            _dtoFormatter = dtoFormatter;
            _loginServiceSettings = loginServiceSettings;
            _serverSession = serverSession;
            _gatewayErrorProcessor = gatewayErrorProcessor;
        }

        public async Task<T> MakeRequestAsync<T>(ZuulRpcAddress zuulRpcAddress, Func<object> requestDtoFactory)
            where T: class
        {
            if (!_loginServiceSettings.Enabled)
            {
                return await _zuulRequestConveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);
            }

            // The ZuulRpcAddress itself is modified, so a reused instance carries the previous
            // token until this line overwrites it.
            zuulRpcAddress.Headers["sessionToken"] = _serverSession.SessionToken;

            if (zuulRpcAddress.ExpectNonSuccessStatusCode)
            {
                var zuulResponse = await _zuulRequestConveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);

                // This matches only when the deserialized T object is a GatewayZuulErrorResponse;
                // any other response is returned as is.
                if (!(zuulResponse is GatewayZuulErrorResponse errorResponse))
                {
                    return zuulResponse;
                }

                // The processor may throw for the multi-tab and unknown codes, and that exception
                // replaces the response.
                if (await _gatewayErrorProcessor.ProcessGatewayErrorAsync(
                        errorResponse.resultCode,
                        zuulRpcAddress.Headers["sessionToken"],
                        zuulRpcAddress.RpcMethod) == GatewayProcessingResult.TokenRefreshed)
                {
                    // The header is re-read from ServerSession so the retry carries whatever token
                    // the session now holds. The retry's own result is returned unchecked, so
                    // there is at most one retry.
                    UpdateSessionToken(zuulRpcAddress);
                    return await _zuulRequestConveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);
                }

                return zuulResponse;
            }
            
            try
            {
                return await _zuulRequestConveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);
            }
            catch (NoResponseException noResponseException)
            {
                // Only a NoResponseException wrapping an InvalidStatusCodeException with status
                // 401 is handled; anything else rethrows the original exception.
                if (!(noResponseException.InnerException is InvalidStatusCodeException invalidStatusCodeException))
                {
                    throw;
                }

                if (invalidStatusCodeException.StatusCode != HttpStatusCode.Unauthorized)
                {
                    throw;
                }

                // A body that cannot be parsed yields null and rethrows the original exception.
                var gatewayErrorResponse =
                    await _dtoFormatter.DeserializeSafeAsync<GatewayZuulErrorResponse>(
                        invalidStatusCodeException.HttpResponseString);

                if (gatewayErrorResponse == null)
                {
                    throw;
                }

                // Example: a 401 whose body's resultCode deserializes to -1106 makes the processor
                // refresh and return TokenRefreshed, and the request is then sent once more with
                // the new header. A -1101 code throws from the processor instead.
                if (await _gatewayErrorProcessor.ProcessGatewayErrorAsync(
                        gatewayErrorResponse.resultCode,
                        zuulRpcAddress.Headers["sessionToken"],
                        zuulRpcAddress.RpcMethod) == GatewayProcessingResult.TokenRefreshed)
                {
                    UpdateSessionToken(zuulRpcAddress);
                    return await _zuulRequestConveyor.MakeRequestAsync<T>(zuulRpcAddress, requestDtoFactory);
                }

                // Codes that return without a refresh, such as a null resultCode, rethrow the
                // original exception.
                throw;
            }
        }

        private void UpdateSessionToken(ZuulRpcAddress zuulRpcAddress)
        {
            zuulRpcAddress.Headers["sessionToken"] = _serverSession.SessionToken;
        }
    }
}
