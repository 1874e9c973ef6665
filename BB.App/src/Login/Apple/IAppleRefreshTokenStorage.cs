/*
 * Holds the Apple refresh token as a readable and writable string.
 */
namespace BB.App.Login.Apple
{
    public interface IAppleRefreshTokenStorage
    {
        string RefreshToken { get; set; }
    }
}
