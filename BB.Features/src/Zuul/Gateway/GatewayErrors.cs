/*
 * Gateway result codes that GatewayErrorProcessor switches on, with the two expiry codes also
 * grouped as RefreshTokenErrors.
 */
using System.Collections.Generic;

namespace BB.Features.Zuul.Gateway;

internal static class GatewayErrors
{
    public static readonly IReadOnlyList<int> RefreshTokenErrors = new[]
    {
        SessionTokenExpiredCode,
        UserSessionExpiredCode,
    };

    public const int SessionTokenExpiredCode = -1106;
    public const int UserSessionExpiredCode = -1102;
    public const int MultiTabsCode = -1101;
}
