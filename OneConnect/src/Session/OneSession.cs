/*
 * Stored session: tokens, absolute expiry and storage key, which is exposed as ISession's PathKey.
 */
using System;
using Browser.Ng;

namespace OneConnect.Session
{
    public class OneSession : ISession
    {
        public string AccessToken;
        public DateTime ExpirationTime;
        public string RefreshToken;
        public string StorageId;
        public string PathKey => StorageId;
    }
}
