/*
 * Body of the refresh call. It has the same fields as LoginRequest, with the refresh token in
 * place of the login token.
 */
namespace BB.Features.UserService.Login.Model
{
    public class RefreshRequestBody 
    {
        public string refreshToken;
        public string clientType;
        public string clientVersion;
        public string clientLanguage;
        public string timeZone;
        public string platformType;
        public string containerType;
        public string marketType;
    }
}
