/*
 * Wraps an IFacebook so that every Task-returning call is started by a TaskFactory bound to the
 * given TaskScheduler. Each such method builds a lambda around the inner call and passes it to
 * Run. Run schedules the lambda and unwraps the nested task, so the caller awaits the inner call's
 * own task. Properties, synchronous methods and event add and remove go straight through on the
 * caller's thread.
 */
namespace Facebook.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Model;

    /// <summary>
    /// Runs every asynchronous Facebook call on the given scheduler, which is usually the main thread;
    /// properties, plain calls and events go straight to the decorated instance.
    /// </summary>
    public class FacebookActiveObjectDecorator : IFacebook
    {
        private readonly IFacebook _facebook;
        /// <summary>
        /// The factory carries the scheduler; StartNew uses the default options and no cancellation
        /// token.
        /// </summary>
        private readonly TaskFactory _taskFactory;

        public FacebookActiveObjectDecorator(IFacebook facebook, TaskScheduler scheduler)
        {
            _facebook = facebook;
            _taskFactory = new TaskFactory(scheduler);
        }

        public string[] GrantedPermissions => _facebook.GrantedPermissions;
        public string Api => _facebook.Api;
        public DateTime TokenExpirationTime => _facebook.TokenExpirationTime;

        /// <summary>
        /// Handlers are registered on the inner instance, so they run wherever it raises them, not
        /// through the scheduler.
        /// </summary>
        public event Func<Task> DialogOpened
        {
            add => _facebook.DialogOpened += value;
            remove => _facebook.DialogOpened -= value;
        }

        public event Func<Task> DialogClosed
        {
            add => _facebook.DialogClosed += value;
            remove => _facebook.DialogClosed -= value;
        }

        /// <summary>
        /// StartNew returns a Task&lt;Task&lt;T&gt;&gt;, and Unwrap gives one task that ends with
        /// the inner task. It is faulted if the inner call throws, even synchronously. Only the
        /// start of the call runs on the scheduler; where its continuations run depends on the
        /// inner instance.
        /// </summary>
        private Task<T> Run<T>(Func<Task<T>> call) => _taskFactory.StartNew(call).Unwrap();

        private Task Run(Func<Task> call) => _taskFactory.StartNew(call).Unwrap();

        /// <summary>
        /// Arguments are captured and passed only when the scheduler runs the lambda, so this
        /// method can return before the inner call starts. If a caller blocks the scheduler's
        /// thread waiting on the returned task, the call never starts.
        /// </summary>
        public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false) =>
            Run(() => _facebook.Authenticate(permissions, ignoreCachedToken));

        public Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions) =>
            Run(() => _facebook.RequestNewPermissions(permissions));

        public Task ReauthorizeDataAccess() => Run(() => _facebook.ReauthorizeDataAccess());

        /// <summary>
        /// Runs directly, so unlike the asynchronous calls it can run on a thread other than the
        /// scheduler's.
        /// </summary>
        public bool IsDataAccessExpired() => _facebook.IsDataAccessExpired();

        public void UpdateDataProcessingOptions(DataProcessingOptions options) => _facebook.UpdateDataProcessingOptions(options);

        public Task Logout() => Run(() => _facebook.Logout());

        public Task<FacebookUser> GetMe(string[] userFields = null) => Run(() => _facebook.GetMe(userFields));

        public Task<IEnumerable<FacebookFriend>> GetFriends() => Run(() => _facebook.GetFriends());

        public Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds) =>
            Run(() => _facebook.GetInvitableFriends(excludedIds));

        public Task<IEnumerable<string>> GetCurrentPermissionsAsync() => Run(() => _facebook.GetCurrentPermissionsAsync());

        public Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink) =>
            Run(() => _facebook.PostToWallViaDialog(userId, title, caption, description, imageUrl, objectUrl, actionLink));

        /// <summary>
        /// The stream reaches the inner call only when the scheduler runs the lambda, so it has to
        /// stay open until the returned task completes.
        /// </summary>
        public Task<string> PostPictureToStaging(Stream imageStream) => Run(() => _facebook.PostPictureToStaging(imageStream));

        public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject) =>
            Run(() => _facebook.PostOgViaDialog(ogAction, ogStoryParams, ogObject));

        public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject) =>
            Run(() => _facebook.PostOgViaDialog(ogAction, ogUrl, ogObject));

        public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters) =>
            Run(() => _facebook.PostActivity<T>(appId, parameters));

        public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null) =>
            Run(() => _facebook.SendAppRequest(title, message, inviteTokens, data));

        public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null) =>
            Run(() => _facebook.SendAppRequest(title, message, filter, data));

        public Task<bool> HasPermission(string permission) => Run(() => _facebook.HasPermission(permission));

        public Task<string> FetchDeferredAppLinkData() => Run(() => _facebook.FetchDeferredAppLinkData());

        public Task UpdateToken(string accessToken) => Run(() => _facebook.UpdateToken(accessToken));

        /// <summary>
        /// Event logging is synchronous and skips the scheduler.
        /// </summary>
        public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null) => _facebook.LogEvent(name, parameters);

        public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null) =>
            _facebook.LogEvent(name, valueToSum, parameters);

        public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false) =>
            _facebook.GetAuthenticatedUserPictureUri(userId, width, height, useUserAccessToken);
    }
}
