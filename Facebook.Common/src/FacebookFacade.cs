/*
 * Wraps another IFacebook so that each asynchronous call runs alone behind a one-slot semaphore
 * and is gated by sign-in state. Calls routed through Execute are rejected unless a sign-in
 * succeeded and no user change is pending, and an unauthorized error leads to one logout, fresh
 * sign-in and retry. Authenticate, Logout, the wall-post dialog, deferred link data and token
 * updates go through ExecuteRaw, which only serializes. _me, _loggedIn and _pendingAuthentication
 * are shared by these paths and change only while the semaphore is held. Synchronous members and
 * event subscriptions forward straight to the wrapped instance.
 */
namespace Facebook.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Exceptions;
    using Model;

    using XLog;

    public class FacebookFacade : IFacebook
    {
        /// <summary>
        /// Static, so every facade instance writes to the same logger; used for user-change
        /// warnings and relogin notes.
        /// </summary>
        private static readonly Logger Log = LogManager.Default.GetLogger("FacebookFacade", config: null);
        private readonly IFacebook _facebook;
        /// <summary>
        /// Initial count 1 lets one gated call run at a time. SemaphoreSlim is not reentrant, so
        /// code already holding it must call the Internal methods, never the public ones, or it
        /// would wait on itself forever.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Set by a successful AuthenticateInternal and cleared by LogoutInternal; Execute refuses
        /// every call while it is false.
        /// </summary>
        private bool _loggedIn;
        /// <summary>
        /// Set when a sign-in returns a different user; Execute rejects calls until a later
        /// Authenticate or a logout clears it.
        /// </summary>
        private bool _pendingAuthentication;
        /// <summary>
        /// Last user returned by a sign-in or GetMe, compared by Id on the next sign-in to detect a
        /// switch of account.
        /// </summary>
        private FacebookUser _me;

        /// <summary>
        /// Starts logged out, so Execute-routed calls fail until Authenticate succeeds.
        /// </summary>
        public FacebookFacade(IFacebook facebook)
        {
            _facebook = facebook;
        }

        public string[] GrantedPermissions
        {
            get { return _facebook.GrantedPermissions; }
        }

        public string Api
        {
            get { return _facebook.Api; }
        }

        public DateTime TokenExpirationTime
        {
            get { return _facebook.TokenExpirationTime; }
        }

        public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
        {
            // _me is read when the lambda runs, after the semaphore is taken, so the comparison
            // uses the user current at that moment.
            return ExecuteRaw(() => AuthenticateInternal(_me, permissions, ignoreCachedToken));
        }

        public Task ReauthorizeDataAccess()
        {
            // Needs a prior sign-in like every Execute call, and is retried once after relogin if
            // unauthorized.
            return Execute(_facebook.ReauthorizeDataAccess);
        }

        public bool IsDataAccessExpired()
        {
            // Synchronous forwards like this one skip both the semaphore and the sign-in check.
            return _facebook.IsDataAccessExpired();
        }

        public void UpdateDataProcessingOptions(DataProcessingOptions options)
        {
            _facebook.UpdateDataProcessingOptions(options);
        }

        public async Task Logout()
        {
            // Goes through ExecuteRaw, so it runs whether or not a user is signed in.
            await ExecuteRaw(LogoutInternal);
        }

        public Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions)
        {
            return Execute(() => _facebook.RequestNewPermissions(permissions));
        }

        /// <param name="userFields">if null all user fields will be returned</param>
        public Task<FacebookUser> GetMe(string[] userFields = null)
        {
            // The result also replaces _me, which later sign-ins compare against.
            return Execute(() => GetMeInternal(userFields));
        }

        public Task<FacebookUser> GetMeNoFriends()
        {
            // Requests every field in FacebookUserFields.All and caches the result in _me like
            // GetMe.
            return Execute(() => GetMeInternal(FacebookUserFields.All));
        }

        public Task<IEnumerable<FacebookFriend>> GetFriends()
        {
            return Execute(() => _facebook.GetFriends());
        }

        public Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds)
        {
            return Execute(() => _facebook.GetInvitableFriends(excludedIds));
        }

        public Task<IEnumerable<string>> GetCurrentPermissionsAsync()
        {
            return Execute(() => _facebook.GetCurrentPermissionsAsync());
        }

        public Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink)
        {
            // ExecuteRaw keeps this serialized with other calls but needs no sign-in and gets no
            // relogin retry.
            return ExecuteRaw(() => _facebook.PostToWallViaDialog(userId, title, caption, description, imageUrl, objectUrl, actionLink));
        }

        public Task<string> PostPictureToStaging(Stream imageStream)
        {
            return Execute(() => _facebook.PostPictureToStaging(imageStream));
        }

        public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject)
        {
            return Execute(() => _facebook.PostOgViaDialog(ogAction, ogStoryParams, ogObject));
        }

        public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject)
        {
            return Execute(() => _facebook.PostOgViaDialog(ogAction, ogUrl, ogObject));
        }

        public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters)
        {
            return Execute(() => _facebook.PostActivity<T>(appId, parameters));
        }

        /// <param name="inviteTokens">
        ///     // all invitable friends (max 50)
        ///     // http://developers.facebook.com/docs/reference/api/user/#apprequestformerrecipients
        /// </param>
        public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null)
        {
            return Execute(() => _facebook.SendAppRequest(title, message, inviteTokens, data));
        }

        public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null)
        {
            return Execute(() => _facebook.SendAppRequest(title, message, filter, data));
        }

        public event Func<Task> DialogOpened
        {
            // Handlers are stored in and raised by the wrapped instance; the facade keeps no copy.
            add { _facebook.DialogOpened += value; }
            remove { _facebook.DialogOpened -= value; }
        }

        public event Func<Task> DialogClosed
        {
            add { _facebook.DialogClosed += value; }
            remove { _facebook.DialogClosed -= value; }
        }

        public Task<bool> HasPermission(string permission)
        {
            return Execute(() => _facebook.HasPermission(permission));
        }

        public Task<string> FetchDeferredAppLinkData()
        {
            // Also raw, so it is allowed before any sign-in.
            return ExecuteRaw(() => _facebook.FetchDeferredAppLinkData());
        }

        public Task UpdateToken(string accessToken)
        {
            return ExecuteRaw(() => _facebook.UpdateToken(accessToken));
        }

        public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters)
        {
            _facebook.LogEvent(name, parameters);
        }

        public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null)
        {
            _facebook.LogEvent(name, valueToSum, parameters);
        }

        public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false)
        {
            return _facebook.GetAuthenticatedUserPictureUri(userId, width, height, useUserAccessToken);
        }

        /// <summary>
        /// Signs in through the wrapped instance and updates the shared state; callers must already
        /// hold the semaphore. An unauthorized error causes a full logout before it is rethrown,
        /// while other exceptions pass through with state untouched.
        /// </summary>
        private async Task<FacebookUser> AuthenticateInternal(FacebookUser oldMe, string[] permissions = null, bool ignoreCachedToken = false)
        {
            // Captures the unauthorized error so that logout can run before it is rethrown.
            FacebookUnauthorizedCallException exception = null;
            try
            {
                _me = await _facebook.Authenticate(permissions, ignoreCachedToken);
            }
            catch (FacebookUnauthorizedCallException ex)
            {
                exception = ex;
            }

            if (exception != null)
            {
                await LogoutInternal();
                throw exception;
            }

            // Reached only after a successful sign-in; any earlier pending user change is cleared
            // before the new comparison.
            _loggedIn = true;
            _pendingAuthentication = false;
            // Compares only when both users are known, so a first sign-in with oldMe null never
            // counts as a change. With Ids 1 then 2, _loggedIn stays true but
            // _pendingAuthentication is set, and Execute calls fail until Authenticate runs again.
            if (oldMe != null && _me != null && oldMe.Id != _me.Id)
            {
                var message = string.Format("User changed from [{0}] to [{1}]", oldMe, _me);
                Log.Warn(message);
                // _me already holds the new user, so the next Authenticate compares against that
                // user and clears the flag if it is unchanged.
                _pendingAuthentication = true;
                throw new FacebookUserChangedException(message);
            }

            return _me;
        }

        private async Task<FacebookUser> GetMeInternal(string[] userFields)
        {
            // Whatever the wrapped call returns is cached, even when only some fields were
            // requested.
            _me = await _facebook.GetMe(userFields);
            return _me;
        }

        /// <summary>
        /// Clears local state before awaiting the wrapped Logout, so the facade is logged out even
        /// if that call throws; callers must hold the semaphore.
        /// </summary>
        private async Task LogoutInternal()
        {
            _me = null;
            _loggedIn = false;
            _pendingAuthentication = false;
            await _facebook.Logout();
        }

        /// <summary>
        /// Serializes func with every other gated call and releases the slot in finally, even when
        /// func throws. It performs no sign-in check and no retry.
        /// </summary>
        private async Task ExecuteRaw(Func<Task> func)
        {
            // With CancellationToken.None a waiting caller cannot give up; it waits until the
            // current call finishes.
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                await func();
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task<T> ExecuteRaw<T>(Func<Task<T>> func)
        {
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                return await func();
            }
            finally
            {
                _semaphore.Release();
            }
        }

       /// <summary>
       /// Adapts a call with no result to Execute&lt;T&gt; by returning Unit.Nothing, so both share
       /// the gating and retry logic.
       /// </summary>
       private Task Execute(Func<Task> func)
        {
            return Execute(async () =>
            {
                await func();
                return Unit.Nothing;
            });
        }

        /// <summary>
        /// Rejects calls when logged out or pending authentication, then retries once after a fresh
        /// sign-in when the call is unauthorized.
        /// </summary>
        private async Task<T> Execute<T>(Func<Task<T>> func)
        {
            await _semaphore.WaitAsync(CancellationToken.None);
            try
            {
                // Checked before any attempt, so a signed-out facade never tries the call and
                // never starts a relogin from this state.
                if (!_loggedIn)
                    throw new FacebookUnauthorizedCallException("Not logged in");
                // FacebookUserChangedException derives from FacebookUnauthorizedCallException, so
                // callers catching the base type also receive this case.
                if (_pendingAuthentication)
                    throw new FacebookUserChangedException("Authenticate should be called before any other call");
                // Retries once: if the call is still unauthorized after a successful sign-in, the
                // error reaches the caller.
                var relogged = false;
                while (true)
                {
                    try
                    {
                        // Only an unauthorized error falls through to the relogin step; any other
                        // exception leaves the loop and reaches the caller.
                        return await func();
                    }
                    catch (FacebookUnauthorizedCallException)
                    {
                        if (relogged)
                            throw;
                    }

                    Log.Info("User unauthorized. Trying to relogin.");
                    try
                    {
                        // Saved before LogoutInternal clears _me, so AuthenticateInternal can
                        // still detect a different account.
                        var oldMe = _me;
                        await LogoutInternal();
                        // A user change detected here throws FacebookUserChangedException, which
                        // the catch below does not handle, so it reaches the caller without a
                        // retry. An unauthorized sign-in logs out and likewise escapes.
                        _me = await AuthenticateInternal(oldMe);
                        relogged = true;
                    }
                    catch (FacebookUserCancelledException)
                    {
                        Log.Info("User canceled relogin.");
                        throw new FacebookUnauthorizedCallException("Authorization canceled");
                    }
                }
            }
            finally
            {
                // Released on every exit, including returns and exceptions from inside the retry
                // loop.
                _semaphore.Release();
            }
        }
    }
}
