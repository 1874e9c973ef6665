namespace BB.Features.Session;

/// <summary>
/// Reasons for closing the session.
/// </summary>

public enum CloseSessionReason
{
    /// <summary>
    /// The reason is passed on close, so handlers can act on how the session ended.
    /// </summary>
    SocialLogin,
    OneConnectLogin,
    AppleLogin,
    Logout,
    Relogin,
    Reconnect,
    DeviceBan,
    FacebookLogin = SocialLogin,
    // RootController's and AuthScopeController's names: the login reasons above, and reasons of their own.
    Social = SocialLogin,
    OneConnect = OneConnectLogin,
    Apple = AppleLogin,
    Unknown = 7,
    Google = 8,
    Restart = 9,
    GrandPerksLogout = 10
}
