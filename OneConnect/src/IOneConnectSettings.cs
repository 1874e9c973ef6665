/*
 * Configuration read by the login dialog, URL building, the session cache and HTTP calls;
 * OneConnectSettings supplies fixed values for each member.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace OneConnect
{
    public interface IOneConnectSettings
    {
        /// <summary>
        /// Subtracted from the stored expiry, so a session counts as expired this long before its
        /// real end.
        /// </summary>
        TimeSpan AccessTokenSafetyGap { get; }
        string BaseUrl { get; }
        string ClientId { get; }
        string Language { get; }
        string CloseUrlPattern { get; }
        string CustomPageUrl { get; }
        IReadOnlyList<Regex> ExternalUrlMasks { get; }
        string Platform { get; }
        string RefreshTokenUrl { get; }
        string StorageId { get; }
        string SuccessUrl { get; }
        TimeSpan Timeout { get; }

        bool UseRefreshOnEachSilentAuthentication { get; }
        float Margins { get; }
        float AspectRatio { get; }
        float DimAmount { get; }
    }
}
