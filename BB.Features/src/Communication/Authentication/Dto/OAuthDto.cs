/*
 * Token, its OAuth type, credentials type and a refresh token as read from JSON.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class OAuthDto
    {
        public string token;
        public OAuthType type;
        public CredentialsType credentialsType;
        public string refreshToken;
    }
}
