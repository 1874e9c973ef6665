/*
 * Refresh endpoint JSON; ToOneSession turns expires_in, sent as text, into an absolute time,
 * throwing InvalidCastException when it isn't a whole number.
 */
namespace OneConnect.Session
{
    internal class RefreshResponse
    {
        public string access_token;
        public string expires_in;
        public string ocid;
        public string refresh_token;

        public OneSession ToOneSession(string storageId)
        {
            return new OneSession
            {
                StorageId = storageId,
                AccessToken = access_token,
                ExpirationTime = expires_in.ToExpirationTime(),
                RefreshToken = refresh_token
            };
        }
    }
}
