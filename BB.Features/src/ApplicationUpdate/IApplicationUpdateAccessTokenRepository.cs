/*
 * Holds the application update access token, readable and writable.
 */
namespace BB.Features.ApplicationUpdate
{
    public interface IApplicationUpdateAccessTokenRepository
    {
        string AccessToken { get; set; }
    }
}
