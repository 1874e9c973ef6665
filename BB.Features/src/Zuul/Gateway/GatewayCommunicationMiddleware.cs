/*
 * HTTP middleware for the gateway: it stamps each outgoing request with the current session token
 * and classifies the response. Successful statuses pass untouched. A 401 has its body parsed as a
 * gateway error, and its result code, together with the token the request actually carried, goes
 * to IGatewayErrorProcessor. That processor decides whether the token was refreshed. Missing or
 * unparseable error details become distinct result values rather than exceptions.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ApiCommunication.Network;
using BB.Features.Communication;
using BB.Logging;
using XLog;

namespace BB.Features.Zuul.Gateway;

public class GatewayCommunicationMiddleware : IGatewayCommunicationMiddleware
{
    private static readonly Logger Log = LogManager.Default.GetLogger("GatewayCommunicationMiddleware", LogCategory.Core);

    private readonly ServerSession _serverSession;
    private readonly IDtoFormatter _dtoFormatter;
    private readonly IGatewayErrorProcessor _gatewayErrorProcessor;

    public GatewayCommunicationMiddleware(
        ServerSession serverSession,
        IDtoFormatter dtoFormatter,
        IGatewayErrorProcessor gatewayErrorProcessor)
    {
        _serverSession = serverSession;
        _dtoFormatter = dtoFormatter;
        _gatewayErrorProcessor = gatewayErrorProcessor;
    }

    public void PrepareRequest(HttpRequestMessage httpRequestMessage)
    {
        // The header is read back by TryGetSessionToken when the response arrives, so the token
        // reported on failure is the one sent, even if the session changed meanwhile.
        httpRequestMessage.Headers.Add("sessionToken", _serverSession.SessionToken);
    }

    public async Task<GatewayProcessingResult> ProcessResponseAsync(HttpResponseMessage httpResponseMessage)
    {
        // Any 2xx status returns without reading the body.
        if (httpResponseMessage.IsSuccessStatusCode)
        {
            return GatewayProcessingResult.ResponsePassed;
        }

        var result = GatewayProcessingResult.ResponsePassed;

        var responseString = await httpResponseMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
        // Only 401 is examined; every other failure status falls through to ResponsePassed at the
        // end.
        if (httpResponseMessage.StatusCode == HttpStatusCode.Unauthorized)
        {
            GatewayZuulErrorResponse errorResponse;
            try
            {
                // A deserialization failure is logged and treated like a body with no error
                // object.
                errorResponse = (GatewayZuulErrorResponse)_dtoFormatter.Deserialize(typeof(GatewayZuulErrorResponse), responseString);
            }
            catch (Exception exception)
            {
                Log.Error($"Gateway error during deserialization. StackTrace: {exception.StackTrace}");
                errorResponse = null;
            }

            if (errorResponse == null)
            {
                return GatewayProcessingResult.ResponsePassedWithNoInfoFromGateway;
            }

            // Example: the request carried sessionToken "abc" and the body's resultCode
            // deserializes to -1106; the processor is then called with (-1106, "abc", request
            // URL).
            if (!TryGetSessionToken(httpResponseMessage, out var sessionToken))
            {
                Log.Error("Missing sessionToken in request");
                return GatewayProcessingResult.MissingSessionToken;
            }

            try
            {
                return await _gatewayErrorProcessor.ProcessGatewayErrorAsync(
                    errorResponse.resultCode,
                    sessionToken,
                    httpResponseMessage.RequestMessage.RequestUri.ToString()).ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                // Any processor exception, including the ones it throws deliberately for the
                // multi-tab and unknown codes, is rethrown wrapped in HttpRequestException with
                // the original as inner exception.
                throw new HttpRequestException("Exception during processing gateway error", exception);
            }
        }

        return result;
    }

    /// <summary>
    /// The sessionToken header is read back from the request attached to the response, not from the
    /// session. It returns false, with a log entry, when the header is absent or its first value is
    /// null or empty.
    /// </summary>
    private static bool TryGetSessionToken(HttpResponseMessage httpResponseMessage, out string sessionToken)
    {
        sessionToken = string.Empty;

        if (!httpResponseMessage.RequestMessage.Headers.TryGetValues("sessionToken", out var values))
        {
            Log.Error($"Gateway error: sessionToken was not added to request");
            return false;
        }

        sessionToken = values?.FirstOrDefault();
        if (string.IsNullOrEmpty(sessionToken))
        {
            Log.Error($"Gateway error: empty sessionToken was added to request");
            return false;
        }

        return true;
    }
}
