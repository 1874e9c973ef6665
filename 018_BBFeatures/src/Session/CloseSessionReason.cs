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
    FacebookLogin = SocialLogin
}
