/*
 * Routes every Facebook call to either a standard or a limited instance, chosen by the limited
 * checker, and relays dialog events from the chosen one. The choice is cached in _lastInstance.
 * Only Authenticate, RequestNewPermissions and ReauthorizeDataAccess re-run the checker and may
 * switch; a switch moves the dialog subscriptions to the new instance and logs it. Other calls
 * reuse the cached instance. Before the first switching call, they ask the checker each time
 * without caching. Dispose detaches from whichever instance is cached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Facebook.Common;
using Facebook.Common.Model;
using JetBrains.Annotations;
using XLog;

namespace BB.SocialNetwork
{
    public sealed class SwitchableLimitedFacebook : IFacebook, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(SwitchableLimitedFacebook));
        private readonly IFacebookLimitedChecker _facebookLimitedChecker;
        private readonly IFacebook _standardFacebook;
        private readonly IFacebook _limitedFacebook;
        /// <summary>
        /// Null until the first switching call. It is the only instance whose dialog events are
        /// relayed.
        /// </summary>
        private IFacebook _lastInstance;

        /// <summary>
        /// Both events start with a no-op, so invoking them never meets a null delegate. With
        /// several handlers, invoking returns only the last handler's task.
        /// </summary>
        public event Func<Task> DialogOpened = () => Task.CompletedTask;
        public event Func<Task> DialogClosed = () => Task.CompletedTask;

        public SwitchableLimitedFacebook(IFacebookLimitedChecker facebookLimitedChecker, IFacebook standardFacebook, IFacebook limitedFacebook)
        {
            _standardFacebook = standardFacebook;
            _facebookLimitedChecker = facebookLimitedChecker;
            _limitedFacebook = limitedFacebook;
        }

        public string[] GrantedPermissions => ResolveInstance().GrantedPermissions;

        public string Api => ResolveInstance().Api;

        public DateTime TokenExpirationTime => ResolveInstance().TokenExpirationTime;

        public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
        {
            // Authentication re-checks the limited state, so the instance can change here, and the
            // new one stays selected for later plain calls.
            return ResolveInstance(true).Authenticate(permissions, ignoreCachedToken);
        }

        public Task<System.Collections.Generic.HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions)
        {
            return ResolveInstance(true).RequestNewPermissions(permissions);
        }

        public Task ReauthorizeDataAccess()
        {
            return ResolveInstance(true).ReauthorizeDataAccess();
        }

        public bool IsDataAccessExpired()
        {
            return ResolveInstance().IsDataAccessExpired();
        }

        public void UpdateDataProcessingOptions(DataProcessingOptions options)
        {
            ResolveInstance().UpdateDataProcessingOptions(options);
        }

        public Task Logout()
        {
            return ResolveInstance().Logout();
        }

        public Task<FacebookUser> GetMe(string[] userFields = null)
        {
            return ResolveInstance().GetMe(userFields);
        }

        public Task<IEnumerable<FacebookFriend>> GetFriends()
        {
            return ResolveInstance().GetFriends();
        }

        public Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds)
        {
            return ResolveInstance().GetInvitableFriends(excludedIds);
        }

        public Task<IEnumerable<string>> GetCurrentPermissionsAsync()
        {
            return ResolveInstance().GetCurrentPermissionsAsync();
        }

        public Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink)
        {
            return ResolveInstance().PostToWallViaDialog(userId, title, caption, description, imageUrl, objectUrl, actionLink);
        }

        public Task<string> PostPictureToStaging(Stream imageStream)
        {
            return ResolveInstance().PostPictureToStaging(imageStream);
        }

        public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject)
        {
            return ResolveInstance().PostOgViaDialog(ogAction, ogStoryParams, ogObject);
        }

        
        public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject)
        {
            return ResolveInstance().PostOgViaDialog(ogAction, ogUrl, ogObject);
        }

        public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters)
        {
            return ResolveInstance().PostActivity<T>(appId, parameters);
        }

        public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null)
        {
            return ResolveInstance().SendAppRequest(title, message, inviteTokens, data);
        }

        public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null)
        {
            return ResolveInstance().SendAppRequest(title, message, filter, data);
        }

        public Task<bool> HasPermission(string permission)
        {
            return ResolveInstance().HasPermission(permission);
        }

        public Task<string> FetchDeferredAppLinkData()
        {
            return ResolveInstance().FetchDeferredAppLinkData();
        }

        public Task UpdateToken(string accessToken)
        {
            return ResolveInstance().UpdateToken(accessToken);
        }

        public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null)
        {
            ResolveInstance().LogEvent(name, parameters);
        }
        
        public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null)
        {
            ResolveInstance().LogEvent(name, valueToSum, parameters);
        }

        public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false)
        {
            return ResolveInstance().GetAuthenticatedUserPictureUri(userId, width, height, useUserAccessToken);
        }

        public void Dispose()
        {
            UnsubscribeFromEventsSafe(_lastInstance);
        }

        [NotNull]
        private IFacebook ResolveInstance(bool switchModes = false, [CallerMemberName] string source = null)
        {
            // Plain calls return the cached instance without consulting the checker.
            if (!switchModes && _lastInstance != null)
                return _lastInstance;

            // Reached on every plain call until something is cached, and on every switching call.
            var facebook = _facebookLimitedChecker.CheckLimited() ? _limitedFacebook : _standardFacebook;
            // Example: the checker says limited and Authenticate is the first call. _lastInstance
            // is null, so the switch is logged with source Authenticate, and the limited instance
            // is subscribed and cached. If the checker later says standard, the next Authenticate
            // unsubscribes the limited instance and caches the standard one.
            if (switchModes && _lastInstance != facebook)
            {
                // source is filled by CallerMemberName with the calling member's name.
                Log.Info($"Switching modes from ({_lastInstance?.GetType()} to {facebook.GetType()} (source={source})");

                // Unsubscribing before swapping keeps events from being relayed from both
                // instances at once.
                UnsubscribeFromEventsSafe(_lastInstance);
                _lastInstance = facebook;
                SubscribeToEventsSafe(_lastInstance);
            }

            // Also returned when switchModes is false and nothing is cached. In that case this
            // choice is not stored, and the next call checks again.
            return facebook;
        }

        private void SubscribeToEventsSafe(IFacebook instance)
        {
            // The instance is null before the first switch, including when Dispose runs before any
            // switch.
            if (instance == null)
                return;

            instance.DialogOpened += OnFacebookDialogOpenedAsync;
            instance.DialogClosed += OnFacebookDialogClosedAsync;
        }

        private void UnsubscribeFromEventsSafe(IFacebook instance)
        {
            if (instance == null)
                return;

            instance.DialogOpened -= OnFacebookDialogOpenedAsync;
            instance.DialogClosed -= OnFacebookDialogClosedAsync;
        }

        /// <summary>
        /// These relay the chosen instance's dialog events to this class's subscribers and return
        /// the task their invocation produces.
        /// </summary>
        private Task OnFacebookDialogOpenedAsync() => DialogOpened();
        private Task OnFacebookDialogClosedAsync() => DialogClosed();
    }
}
