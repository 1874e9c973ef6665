/*
 * Builds fixed settings from a base URL and client values: login, custom and success pages derive
 * from the base, while timeouts, layout numbers and external link patterns are constants.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OneConnect
{
    public sealed class OneConnectSettings : IOneConnectSettings
    {
        public OneConnectSettings(string baseUrl, string clientId, string platform, string refreshUrl, string language)
        {
            ClientId = clientId;
            // Login and custom pages are both base + /index.html; success is base + /exit.html,
            // and the close pattern is the bare base, so every page under the base matches it.
            BaseUrl = baseUrl + "/index.html";
            CustomPageUrl = baseUrl + "/index.html";

            SuccessUrl = baseUrl + "/exit.html";
            CloseUrlPattern = baseUrl;

            Platform = platform;
            RefreshTokenUrl = refreshUrl;
            Language = language;
            StorageId = "OneStorage";
            // 30 seconds, used for the dialog and for each HTTP refresh call.
            Timeout = new TimeSpan(0, 0, 30);
            // Sessions count as expired 60 seconds before their stated end.
            AccessTokenSafetyGap = new TimeSpan(0, 0, 60);
            // URLs matching any of these open in the system browser instead of the dialog.
            ExternalUrlMasks = new List<Regex>
            {
                new Regex(@"^http(?:s)?://.*?google\.com\/intl\/\w{2}\/policies\/\w"),
                new Regex(@"^http(?:s)?://telrania\.com\/\w\S\w")
            };
            // The dialog fills 90% of the fitted dimension, with a width-to-height ratio of 0.925.
            Margins = 10f;
            AspectRatio = 0.925f;
            DimAmount = 0.5f;
            // Silent Authenticate refreshes the token whenever a session exists, not only after
            // expiry.
            UseRefreshOnEachSilentAuthentication = true;
        }

        public TimeSpan AccessTokenSafetyGap { get; }
        public string BaseUrl { get; }
        public string ClientId { get; }
        public string Language { get; }
        public string CloseUrlPattern { get; }
        public string CustomPageUrl { get; }
        public IReadOnlyList<Regex> ExternalUrlMasks { get; } = new List<Regex>();
        public string Platform { get; }
        public string RefreshTokenUrl { get; }
        public string StorageId { get; }
        public string SuccessUrl { get; }
        public TimeSpan Timeout { get; }
        public bool UseRefreshOnEachSilentAuthentication { get; }
        public float Margins { get; }
        public float AspectRatio { get; }
        public float DimAmount { get; }
    }
}
