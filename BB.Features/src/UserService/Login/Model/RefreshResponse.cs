/*
 * Reply to a refresh: a new session token and refresh token, plus the inherited result code.
 */
namespace BB.Features.UserService.Login.Model
{
    public class RefreshResponse : LoginServiceErrorResponse
    {
        public string sessionToken;
        public string refreshToken;
    }
}
