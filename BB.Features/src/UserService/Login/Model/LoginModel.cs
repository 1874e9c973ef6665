/*
 * Request and response shapes for the login call. Newtonsoft serializes public fields under their
 * own names, so these lowercase field names are the JSON keys.
 */
using Newtonsoft.Json;

namespace BB.Features.UserService.Login.Model
{
    public class LoginRequest
    {
        public string loginToken;
        public string clientType;
        public string clientVersion;
        public string clientLanguage;
        public string timeZone;
        public string platformType;
        public string containerType;
        public string marketType;
    }

    public class LoginResponse : LoginServiceErrorResponse
    {
        public string sessionToken;
        public string refreshToken;

        /// <summary>
        /// Fallback response with empty tokens; code stays at its default of 0.
        /// </summary>
        public static readonly LoginResponse Default = new LoginResponse
        {
            sessionToken = string.Empty,
            refreshToken = string.Empty
        };
    }
}
