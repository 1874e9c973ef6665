/*
 * Immutable bundle of app settings set through one constructor, with session checking on by
 * default.
 */
namespace Facebook.Common
{
    using System;

    public class FacebookSettings
    {
        public readonly string AppId;
        public readonly string AppNamespace;
        public readonly string ApiVersion;
        public readonly TimeSpan Timeout;
        public readonly int FriendsLimit;
        public readonly DataProcessingOptions DataProcessingOptions;
        public readonly string ClientToken;
        public readonly bool EnforceSessionChecking;

        public FacebookSettings(string appId, string appNamespace, string apiVersion, TimeSpan timeout, int friendsLimit, DataProcessingOptions dataProcessingOptions, string clientToken, bool enforceSessionChecking = true)
        {
            AppId = appId;
            AppNamespace = appNamespace;
            ApiVersion = apiVersion;
            Timeout = timeout;
            FriendsLimit = friendsLimit;
            DataProcessingOptions = dataProcessingOptions;
            ClientToken = clientToken;
            EnforceSessionChecking = enforceSessionChecking;
        }

        public string ClientAccessToken
        {
            // Joins AppId and ClientToken with a pipe: "123" and "abc" give "123|abc". A null part
            // becomes empty text, so a null ClientToken gives "123|".
            get { return AppId + "|" + ClientToken; }
        }
    }
}
