/*
 * Sends an HTTP GET to the consent URL built by GdprSettings and deserializes the body into a
 * ConsentResponse with Newtonsoft.Json. The HTTP client's timeout is set for each request from the
 * settings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Http;
using Telrania.Http;
using Telrania.Http.Request;
using Newtonsoft.Json;

namespace BB.Features.Gdpr
{
    public class OpenGdprConsentApi : IOpenGdprConsentApi
    {
        private readonly IGdprSettings _settings;
        private readonly IHttpService _httpService;

        public OpenGdprConsentApi
        (
            IGdprSettings settings,
            IHttpService httpService
        )
        {
            _settings = settings;
            _httpService = httpService;
        }

        public async Task<ConsentResponse> GetConsentResponseAsync(string appKey, string userId, string sessionId, CancellationToken token)
        {
            string serviceUrl = _settings.ServiceUrl(appKey, userId, sessionId);

            var request = new HttpRequest
                (
                    HttpMethod.Get,
                    serviceUrl,
                    nonEncodedBody: null,
                    RequestPlacement.Auto,
                    paramSerializer: null
                );

            var response = await _httpService.GetStringResponse(request, token, client =>
            {
                // Timeout is read as seconds, so a config value of 10 gives a 10-second limit.
                client.Timeout = TimeSpan.FromSeconds(_settings.Timeout);
            });

            // If the body is empty or the JSON literal null, DeserializeObject returns null.
            // GdprService's read of consentRequired then throws, and its general catch logs that.
            return JsonConvert.DeserializeObject<ConsentResponse>(response.GetResultSafe());
        }
    }
}
