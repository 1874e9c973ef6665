/*
 * Builds the three URLs the client uses from settings: the login page, a custom page and the token
 * refresh endpoint. Each call starts a new UrlBuilder, so nothing carries over between URLs.
 */
using System;

namespace OneConnect.Urls
{
    internal class UriResolver
    {
        private readonly IOneConnectSettings _settings;
        private readonly Random _generator;

        public UriResolver(IOneConnectSettings settings)
        {
            _settings = settings;
            // Seeded from the current millisecond, 0 to 999; only the login URL draws from it.
            _generator = new Random(DateTime.Now.Millisecond);
        }

        public string GetBaseUrlWithQuery()
        {
            // Each login URL carries a fresh random rnd value from the generator.
            return new UrlBuilder(_settings.BaseUrl)
                .WithParam(OneConnectQueryConstants.ClientId, _settings.ClientId)
                .WithParam(OneConnectQueryConstants.Platform, _settings.Platform)
                .WithParam(OneConnectQueryConstants.Language, _settings.Language)
                .WithParam(OneConnectQueryConstants.RandomSeed, _generator.Next().ToString())
                .Build();
        }

        public string GetCustomPageWithQuery(string pageId, string payload)
        {
            // No rnd here; payload must arrive already escaped, as OpenCustomPage does.
            return new UrlBuilder(_settings.CustomPageUrl)
                .WithParam(OneConnectQueryConstants.PageId, pageId)
                .WithParam(OneConnectQueryConstants.Payload, payload)
                .WithParam(OneConnectQueryConstants.ClientId, _settings.ClientId)
                .WithParam(OneConnectQueryConstants.Platform, _settings.Platform)
                .WithParam(OneConnectQueryConstants.Language, _settings.Language)
                .Build();
        }

        public string GetRefreshEndpointUrl(string refreshToken)
        {
            // The refresh token goes into the query unescaped, next to the fixed grant type.
            return new UrlBuilder(_settings.RefreshTokenUrl)
                .WithParam(OneConnectQueryConstants.GrantType, OneConnectQueryConstants.GrantTypeValue)
                .WithParam(OneConnectQueryConstants.ClientId, _settings.ClientId)
                .WithParam(OneConnectQueryConstants.RefreshToken, refreshToken)
                .Build();
        }
    }
}
