/*
 * Holds the limited Facebook refresh token as a readable and writable string.
 */
namespace BB.App.Login.Facebook
{
    public interface IFacebookRefreshTokenStorage
    {
        string LimitedRefreshToken { get; set; }
    }
}
