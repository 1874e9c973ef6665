/*
 * Session JSON from the login dialog's message entry, converted into the id returned to callers
 * and the stored session.
 */
using System;

namespace OneConnect.Session
{
    internal class SessionDto
    {
        public string access_token;
        public string refresh_token;
        public long expires_in;

        public OneConnectId ToId()
        {
            return new OneConnectId
            {
                Token = access_token
            };
        }

        public OneSession ToSession(string storageId)
        {
            return new OneSession
            {
                AccessToken = access_token,
                ExpirationTime = DateTime.Now + TimeSpan.FromSeconds(expires_in),
                RefreshToken = refresh_token,
                StorageId = storageId
            };
        }
    }
}
