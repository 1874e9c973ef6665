/*
 * Login screen modes and versions, each with explicit numeric values.
 */
namespace BB.App.Login
{
    public enum LoginScreenMode
    {
        DefaultLoginPage = 0,
        AsLastLoginMode = 1,
        SocialLogin = 2,
        OneConnectLogin = 3,
        StandaloneLogin = 4,
        AppleLogin = 5,
        AsLogout = 6
    }

    /// <summary>
    /// Numbering starts at 1, so default(LoginScreenVersion) is 0 and names no member.
    /// </summary>
    public enum LoginScreenVersion
    {
        Common = 1,
        WithHaveAnAccountPopup = 2,
        WithPlayedBeforePopup = 3
    }
}
