/*
 * Query parameter names used by UriResolver when building login, custom page and refresh URLs.
 */
namespace OneConnect.Urls
{
    internal class OneConnectQueryConstants
    {
        public const string ClientId = "client_id";
        public const string Platform = "platform";
        public const string RandomSeed = "rnd";
        public const string Language = "lang";

        public const string SessionId = "session_id";
        public const string PageId = "page";
        public const string Payload = "payload";
        public const string RefreshToken = "refresh_token";

        public const string GrantType = "grant_type";
        /// <summary>
        /// Value sent as grant_type on the refresh endpoint, next to the refresh token itself.
        /// </summary>
        public const string GrantTypeValue = "refresh_token";
    }
}
