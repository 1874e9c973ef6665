/*
 * Adapts an IFacebook client to the game's social network interfaces. Every public call runs
 * through WrapExceptionAsync, which retries on NoResponseException and turns Facebook exceptions
 * into a SocialNetworkException carrying a SocialErrorType. Unauthorized or changed-user failures
 * also fire the UserUnauthorized or UserChanged events before that exception is thrown.
 * Limited-mode failures during permission and invite requests raise FacebookUsageRestricted on the
 * event aggregator. The constructor subscribes to the client's dialog events to pause the game
 * while a Facebook dialog is open, and Dispose removes those subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.SocialNetwork.Facebook;
using BB.Logging;
using BB.MonosyneExt;
using BB.SocialNetwork;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using Core.Utils;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Facebook.Common.Model;
using Monosyne;
using Unit = Monosyne.Unit;
using XLog;

namespace BB.Features.SocialNetwork
{
    public class FacebookSocialNetwork : ISocialNetwork, IFacebookFeedpost, IDisposable
    {
        private readonly Game _game;
        private readonly IFacebook _facebook;
        /// <summary>
        /// Supplies the standard and alternative permission sets for login, and whether falling
        /// back from one to the other is enabled.
        /// </summary>
        private readonly FacebookLoginPermissionsStrategy _facebookLoginPermissionsStrategy;
        /// <summary>
        /// Its OpenGraphPrefix is put in front of every key of an Open Graph story built in
        /// PostOpenGraphAsync.
        /// </summary>
        private readonly OpenGraphSettings _openGraphSettings;
        private readonly FacebookEventAggregator _facebookEventAggregator;
        private static readonly Logger Log = LogManager.Default.GetLogger("FacebookSocialNetwork");

        public event Action UserUnauthorized = () => { }; // Must be initialized without null checks
        public event Action UserChanged = () => { }; // Must be initialized without null checks

        public FacebookSocialNetwork(Game game, IFacebook facebook, FacebookLoginPermissionsStrategy facebookLoginPermissionsStrategy, OpenGraphSettings openGraphSettings, FacebookEventAggregator facebookEventAggregator)
        {
            _facebook = facebook;
            _facebookLoginPermissionsStrategy = facebookLoginPermissionsStrategy;
            _game = game;
            _openGraphSettings = openGraphSettings;
            _facebookEventAggregator = facebookEventAggregator;

            // The client keeps references to this instance through these handlers until Dispose
            // detaches them.
            _facebook.DialogOpened += FacebookOnDialogOpenedAsync;
            _facebook.DialogClosed += FacebookOnDialogClosedAsync;
        }

        public SocialNetworkType SocialNetworkType => SocialNetworkType.Facebook;

        public string[] GrantedPermissions => _facebook.GrantedPermissions;

        public string Api => _facebook.Api;

        public Task<bool> PostToWallAsync(PostToWallMessage message)
        {
            // The final argument 2 allows two attempts in total when the first one fails with
            // NoResponseException.
            return WrapExceptionAsync(async () =>
                await _facebook.PostToWallViaDialog(
                    message.UserId,
                    message.Title,
                    message.Caption,
                    message.Description,
                    message.PictureUrl,
                    message.LinkUrl,
                    message.Action),
                "share", 2);
        }

        public async Task<bool> PostOpenGraphAsync(PostOpenGraphMessage message)
        {
            string openGraphPrefix = _openGraphSettings.OpenGraphPrefix;
            // Every key carries the prefix; for example, with message.Type "x" the callback is
            // stored under the prefix followed by "x".
            var ogStoryParams = new Dictionary<string, string>
            {
                [openGraphPrefix + message.Type] = message.Callback,
                [openGraphPrefix + "title"] = message.Title,
                [openGraphPrefix + "description"] = message.Description,
            };

            if (message.Parameters != null)
            {
                foreach (var param in message.Parameters)
                {
                    // Indexer assignment overwrites, so a parameter named "title" or "description"
                    // replaces the value set from the message above.
                    ogStoryParams[openGraphPrefix + param.Key] = param.Value.ToString();
                }
            }

            return await WrapExceptionAsync(async () =>
                await _facebook.PostOgViaDialog(
                    message.Action,
                    ogStoryParams,
                    message.Type),
                "share", 2);
        }

        public Task<string> PostPictureToStagingAsync(System.IO.Stream imageStream)
        {
            return WrapExceptionAsync(async () =>
                await _facebook.PostPictureToStaging(imageStream),
                "post image", 2);
        }

        public Task<SocialNetworkUserInfo> AuthenticateAsync()
        {
            // With fallback enabled, a failed standard login may be repeated with the alternative
            // permission set; otherwise only the standard set is tried.
            if (_facebookLoginPermissionsStrategy.PermissionsFallbackEnabled)
            {
                return AuthenticateWithFallbackAsync();
            }

            return AuthenticateWithPermissionsAsync(_facebookLoginPermissionsStrategy.PermissionsStandard);
        }

        public Task LogoutAsync()
        {
            return WrapExceptionAsync(async () => await _facebook.Logout(), "logout", 2);
        }

        public Task<SocialNetworkInvite> InviteFriendsAsync(ISocialMessage message, IEnumerable<string> requestTokens)
        {
            // Shares WrapInviteRequestAsync with InviteNonPlayingFriendsAsync, so both report and
            // map limited-mode failures the same way.
            return WrapInviteRequestAsync(() => _facebook.SendAppRequest(message.Title, message.Message, requestTokens, message.Data));
        }

        public Task<SocialNetworkInvite> InviteNonPlayingFriendsAsync(ISocialMessage message)
        {
            return WrapInviteRequestAsync(() => _facebook.SendAppRequest(
                message.Title,
                message.Message,
                AppRequestFilter.OnlyNonSignedUpFriendsAreShown));
        }

        public async Task<bool> HasPermissionAsync(SocialNetworkPermission permission)
        {
            try
            {
                // Maps the single permission to its Facebook name; the wrapper turns any
                // FacebookException into a SocialNetworkException, which the catch below converts
                // to false.
                return await WrapExceptionAsync(
                    () => _facebook.HasPermission(
                        SocialToFacebookPermission(new[] { permission }).First()),
                    "permissions", 2);
            }
            catch (SocialNetworkException ex)
            {
                Log.Error("HasPermission call failed", ex);
                return false;
            }
        }

        public async Task<bool> RequestPermissionAsync(SocialNetworkPermissionRequestSource source, params SocialNetworkPermission[] requestedPermissions)
        {
            try
            {
                Log.Info(LogCategory.Social, "Aquiring permissions: " + string.Join(",", requestedPermissions));
                Log.Info($"Source: {source}");

                // The mapping is lazy, so this sequence is evaluated again each time it is
                // enumerated below: in the log message, in the request and in the superset check.
                var requestedFbPermissions = SocialToFacebookPermission(requestedPermissions);
                return await WrapExceptionAsync(async () =>
                {
                    ISet<string> currentlyGrantedPermissions;
                    try
                    {
                        currentlyGrantedPermissions = await _facebook.RequestNewPermissions(requestedFbPermissions);
                    }
                    catch (FacebookNotSupportedInLimitedModeException)
                    {
                        // Requests from the friends center are reported as HubFriends, and those
                        // from any other source as LobbyTabFriends. The rethrow lets the wrapper
                        // map the exception to NonSupportedInLimitedMode.
                        _facebookEventAggregator.FacebookUsageRestricted.Raise(source == SocialNetworkPermissionRequestSource.FriendsCenter
                            ? FacebookUsageSource.HubFriends
                            : FacebookUsageSource.LobbyTabFriends);
                        throw;
                    }
                    catch (Exception e)
                    {
                        Log.Error(LogCategory.Social, "Unable to request new permissions " + string.Join(",", requestedFbPermissions), e);
                        throw;
                    }

                    // As per documentation, the response from Facebook SDK doesn't contain the new version of all permissions.
                    // In order to understand whether a required permission was granted, we check the intersection:
                    return currentlyGrantedPermissions.IsSupersetOf(requestedFbPermissions);
                }, "permissions", 2);
            }
            catch (SocialNetworkException)
            {
                // Any failure the wrapper maps, including limited mode and cancellation, ends as a
                // plain false.
                return false;
            }
        }

        public Task<SocialNetworkUserInfo> GetMeAsync()
        {
            return WrapExceptionAsync(async () =>
            {
                var fbUser = await _facebook.GetMe();
                return CreateSocialUser(fbUser);
            }, "user_info", 2);
        }

        public Task<string> FetchDeferedDeepLinksAsync()
        {
            // Only one attempt is made, so a lost connection is not retried for this call.
            return WrapExceptionAsync(async () => await _facebook.FetchDeferredAppLinkData(), "apprequests", 1);
        }

        public void Dispose()
        {
            // Unsubscribing drops the client's references to this instance; without it, later
            // dialogs would still pause and resume the game through this object.
            _facebook.DialogOpened -= FacebookOnDialogOpenedAsync;
            _facebook.DialogClosed -= FacebookOnDialogClosedAsync;
        }

        private Task FacebookOnDialogClosedAsync()
        {
            // Resumes the game that FacebookOnDialogOpenedAsync paused.
            _game.SetActive(true);
            return TaskUtils.CompletedTask;
        }

        private Task FacebookOnDialogOpenedAsync()
        {
            _game.SetActive(false);
            return TaskUtils.CompletedTask;
        }

        /// <summary>
        /// Translates each permission to its Facebook permission name, keeping input order; a value
        /// without a case yields nothing.
        /// </summary>
        private static IEnumerable<string> SocialToFacebookPermission(IEnumerable<SocialNetworkPermission> permissions)
        {
            foreach (SocialNetworkPermission permission in permissions)
            {
                switch (permission)
                {
                    case SocialNetworkPermission.Friends:
                        yield return "user_friends";
                        break;

                    case SocialNetworkPermission.Email:
                        yield return "email";
                        break;

                    case SocialNetworkPermission.Publish:
                        yield return "publish_actions";
                        break;
                }
            }
        }

        private static SocialErrorType GetErrorTypeFromException(FacebookException facebookException)
        {
            // Checks run in this order and the first matching type wins; any other
            // FacebookException becomes Unknown. FacebookNoInternetException does not arrive here,
            // because WrapExceptionInternalAsync catches it earlier.
            if (facebookException is FacebookNoPermissionException)
            {
                return SocialErrorType.NoPermissions;
            }

            if (facebookException is FacebookUserChangedException)
            {
                return SocialErrorType.UserChanged;
            }

            if (facebookException is FacebookUnauthorizedCallException)
            {
                return SocialErrorType.UserUnauthorized;
            }

            if (facebookException is FacebookNotSupportedInLimitedModeException)
            {
                return SocialErrorType.NonSupportedInLimitedMode;
            }

            if (facebookException is FacebookUserCancelledException)
            {
                return SocialErrorType.UserCanceled;
            }

            return SocialErrorType.Unknown;
        }

        private static SocialNetworkUserInfo CreateSocialUser(FacebookUser facebookUser)
        {
            // A null or empty access token marks a limited-mode login, and then the auth token is
            // used instead; for example, AccessToken.Token "" and AuthToken.Token "abc" give
            // isLimited true and token "abc".
            bool isLimited = string.IsNullOrEmpty(facebookUser.AccessToken.Token);
            string accessToken = isLimited ? facebookUser.AuthToken.Token : facebookUser.AccessToken.Token;
            return new SocialNetworkUserInfo(facebookUser.Id, isLimited, accessToken);
        }

        private Task<SocialNetworkInvite> WrapInviteRequestAsync(Func<Task<AppRequestResult>> inviteFunc)
        {
            return WrapExceptionAsync(async () =>
            {
                try
                {

                    AppRequestResult inviteResult = await inviteFunc();

                    return new SocialNetworkInvite
                    {
                        RequestId = inviteResult.RequestId,
                        Recipients = inviteResult.RequestRecipients.ToArray(inviteResult.RequestRecipients.Count)
                    };
                }
                catch (FacebookNotSupportedInLimitedModeException)
                {
                    // Reports the restriction before rethrowing, so the wrapper still maps the
                    // exception to a SocialNetworkException with NonSupportedInLimitedMode.
                    _facebookEventAggregator.FacebookUsageRestricted.Raise(FacebookUsageSource.InviteFriends);
                    throw;
                }
            }, "apprequests", 2);
        }

        private async Task<SocialNetworkUserInfo> AuthenticateWithFallbackAsync()
        {
            try
            {
                return await AuthenticateWithPermissionsAsync(_facebookLoginPermissionsStrategy.PermissionsStandard);
            }
            catch (SocialNetworkException exception)
            {
                // Only these two error types trigger the second login; UserCanceled, NoPermissions
                // and the rest propagate unchanged. A UserUnauthorized failure has already fired
                // the UserUnauthorized event inside the wrapper before this retry runs.
                if (exception.ErrorType == SocialErrorType.UserUnauthorized || exception.ErrorType == SocialErrorType.Unknown)
                {
                    SocialNetworkUserInfo userInfo = await AuthenticateWithPermissionsAsync(_facebookLoginPermissionsStrategy.PermissionsAlternative);
                    // Logged only after the alternative login succeeds; if that login fails, its
                    // exception propagates and nothing is logged here.
                    Log.Warn(LogCategory.Social, "FB Login was performed with another permissions set", exception);
                    return userInfo;
                }

                throw;
            }
        }

        private Task<SocialNetworkUserInfo> AuthenticateWithPermissionsAsync(string[] permissions)
        {
            return WrapExceptionAsync(async () =>
            {
                var fbUser = await _facebook.Authenticate(permissions);
                return CreateSocialUser(fbUser);
            }, "login screen", 2);
        }

        private async Task<T> WrapExceptionAsync<T>(Func<Task<T>> taskFunc, string source, int maxNumOfRetries)
        {
            // A limit of 1 makes a single attempt without the retry loop.
            if (maxNumOfRetries == 1)
            {
                return await WrapExceptionInternalAsync(taskFunc, source);
            }

            // trialNo counts attempts, so maxNumOfRetries is the total number of attempts: with 2,
            // the first NoResponseException is logged and retried, and the second is rethrown.
            int trialNo = 0;
            while (true)
            {
                try
                {
                    trialNo++;
                    return await WrapExceptionInternalAsync(taskFunc, source);
                }
                catch (NoResponseException exception)
                {
                    if (trialNo == maxNumOfRetries)
                    {
                        throw;
                    }

                    // The source label names the calling operation in this log entry.
                    Log.Info(LogCategory.Social | LogCategory.Network, $"Retrying Facebook call from source '{source}'", exception);
                }
            }
        }

        private async Task<T> WrapExceptionInternalAsync<T>(Func<Task<T>> taskFunc, string source)
        {
            try
            {
                return await taskFunc();
            }
            catch (FacebookNoInternetException ex)
            {
                // Converting to NoResponseException is what makes a lost connection retryable in
                // WrapExceptionAsync; other Facebook failures are not retried.
                throw new NoResponseException(ex.Message, ex);
            }
            catch (FacebookException ex)
            {
                Log.Error(LogCategory.Social | LogCategory.Network, "Facebook call failed", ex);

                // The events fire before the exception is thrown, so subscribers react even when
                // the caller swallows the exception.
                SocialErrorType errorType = GetErrorTypeFromException(ex);
                
                if (errorType == SocialErrorType.UserUnauthorized)
                {
                    UserUnauthorized();
                }
                else if (errorType == SocialErrorType.UserChanged)
                {
                    UserChanged();
                }

                throw new SocialNetworkException("Social network call failed", ex, errorType);
            }
        }

        private Task WrapExceptionAsync(Func<Task> taskFunc, string source, int maxNumOfRetries)
        {
            // Adapts a call without a result by returning Unit.Nothing, so it goes through the
            // same retry and exception mapping as calls that return a value.
            return WrapExceptionAsync(async () =>
            {
                await taskFunc();
                return Unit.Nothing;
            }, source, maxNumOfRetries);
        }
    }
}
