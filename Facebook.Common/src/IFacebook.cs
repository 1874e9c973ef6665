/*
 * Defines the client surface that FacebookFacade both implements and wraps. It covers sign-in and
 * logout, permission requests, user and friend queries, post and app-request dialogs, picture
 * uploads, token updates and event logging. FacebookFacade forwards each member to an inner
 * implementation, adding serialization and sign-in checks to the asynchronous ones.
 */
namespace Facebook.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Model;

    public interface IFacebook
    {
        string[] GrantedPermissions { get; }
        string Api { get; }
        DateTime TokenExpirationTime { get; }

        /// <summary>
        /// FacebookFacade logs out when this throws FacebookUnauthorizedCallException. During a
        /// relogin it converts FacebookUserCancelledException into an unauthorized-call error.
        /// </summary>
        Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false);

        /// <summary>
        /// Currently extended permissions will be overriden by permissions argument. If you want to keep
        /// currently obtained permissions, you should write something like this:
        /// RequestNewPermissions(permissionsToRequest.Union(currentExtendedPermissions).Except(readOnlyPermissions))
        /// </summary>
        Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions);

        Task ReauthorizeDataAccess();

        /// <summary>
        /// Synchronous; the facade calls it without waiting for other calls in progress.
        /// </summary>
        bool IsDataAccessExpired();
        void UpdateDataProcessingOptions(DataProcessingOptions options);

        Task Logout();

        /// <summary>
        /// FacebookFacade caches the returned user and compares its Id on later sign-ins.
        /// </summary>
        Task<FacebookUser> GetMe(string[] userFields = null);

        Task<IEnumerable<FacebookFriend>> GetFriends();

        Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds);

        Task<IEnumerable<string>> GetCurrentPermissionsAsync();

        Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink);

        Task<string> PostPictureToStaging(Stream imageStream);

        Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject);

        Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject);

        Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters);

        /// <param name="inviteTokens">
        ///     // all invitable friends (max 50)
        ///     // http://developers.facebook.com/docs/reference/api/user/#apprequestformerrecipients
        /// </param>
        Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null);

        /// <summary>
        /// Chooses recipients through an AppRequestFilter value instead of explicit invite tokens.
        /// </summary>
        Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null);

        /// <summary>
        /// Handlers have the same Func&lt;Task&gt; shape as AsyncEvent.Fired, so each can be
        /// awaited.
        /// </summary>
        event Func<Task> DialogOpened;

        event Func<Task> DialogClosed;

        Task<bool> HasPermission(string permission);

        Task<string> FetchDeferredAppLinkData();

        /// <summary>
        /// FacebookFacade routes this through ExecuteRaw, so it is allowed before sign-in.
        /// </summary>
        Task UpdateToken(string accessToken);

        /// <summary>
        /// Through this interface the parameters may be omitted; FacebookFacade's own overload
        /// requires them when called on the facade type.
        /// </summary>
        void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null);
        void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null);
        /// <summary>
        /// Returns a URI string synchronously; the facade adds no sign-in check.
        /// </summary>
        string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false);

    }
}
