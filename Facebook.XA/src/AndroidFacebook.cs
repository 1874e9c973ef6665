/*
 * Wraps the Facebook Android SDK behind IFacebook for one Activity. It handles login and
 * permission requests, share and game-request dialogs, Graph calls handed to IFacebookApi, and
 * app-event logging handed to IAppEvents. The static Initialize must run before the constructor,
 * which checks that the SDK is initialized, applies the settings and subscribes to the activity
 * lifecycle. Every dialog goes through OpenDialog, which raises DialogOpened and DialogClosed
 * around it, and registers a callback on the shared callback manager that OnActivityResult feeds
 * from the lifecycle. Granted permissions are cached in one field that login, reauthorization,
 * profile fetches and logout overwrite.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Runtime;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Facebook.Common.Extensions;
using Facebook.Common.Model;
using Facebook.XA.Callbacks;
using Facebook.XA.Extensions;
using Android.OS;
using XLog;
using Xamarin.Facebook;
using Xamarin.Facebook.AppEvents;
using Xamarin.Facebook.AppLinks;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Share.Widget;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share;
using AccessToken = Xamarin.Facebook.AccessToken;
using FacebookDialogBase = Xamarin.Facebook.Internal.FacebookDialogBase;
using FacebookException = Facebook.Common.Exceptions.FacebookException;

namespace Facebook.XA
{
    // https://developers.facebook.com/docs/android
    // https://github.com/facebook/facebook-android-sdk
    // https://buildmedia.readthedocs.org/media/pdf/facebook-android-sdk/4.0.3/facebook-android-sdk.pdf
    public class AndroidFacebook : IFacebook
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("AndroidFacebook");
        
        private readonly Activity _activity;
        private readonly IActivityLifecycle _lifecycle;
        private readonly AndroidFacebookSettings _settings;
        private readonly IFacebookApi _facebookApi;
        private readonly IAppEvents _appEvents;
        
        /// <summary>
        /// Parsed once in the constructor and applied to every login and permission dialog.
        /// </summary>
        private readonly Xamarin.Facebook.Login.LoginBehavior _loginBehavior;
        /// <summary>
        /// Shared by every login, share and game-request callback; OnActivityResult hands activity
        /// results to it, so it must exist before lifecycle events are subscribed.
        /// </summary>
        private readonly ICallbackManager _callbackManager;

        /// <summary>
        /// Cached permission names; null means nothing is cached yet or the user logged out, and
        /// readers then fall back to the token or an empty array.
        /// </summary>
        private string[] _currentPermissions;
        /// <summary>
        /// Fired by OpenDialog before and after each dialog; handlers attach through the
        /// DialogOpened and DialogClosed events.
        /// </summary>
        private readonly AsyncEvent _dialogOpened = new AsyncEvent();
        private readonly AsyncEvent _dialogClosed = new AsyncEvent();

        /// <summary>
        /// Share callback of the most recent share dialog. It is kept so OnActivityResult can
        /// cancel it when the callback manager does not handle a Canceled result, and it is cleared
        /// after every activity result.
        /// </summary>
        private FacebookCallback<SharerResult> _activeSharerCallback;

        public AndroidFacebook(Activity activity, IActivityLifecycle lifecycle, AndroidFacebookSettings settings, IFacebookApi facebookApi, IAppEvents appEvents)
        {
            Log.Info("Creating");
            
            // Initialize must have been called first, because the SDK calls below need an
            // initialized SDK.
            if (!FacebookSdk.IsInitialized)
                throw new FacebookException("You should call AndroidFacebook.Initialize before");
            
            _activity = activity;
            _lifecycle = lifecycle;
            _settings = settings;
            _facebookApi = facebookApi;
            _appEvents = appEvents;

            Log.Info("AndroidFacebook has ApiVersion = " +settings.ApiVersion);

            // The setting's enum name, upper-cased, selects the Java LoginBehavior constant of the
            // same name, so both enums must keep matching names or ValueOf fails here.
            var loginBehavior = Xamarin.Facebook.Login.LoginBehavior.ValueOf(_settings.LoginBehavior.ToString().ToUpper());
            _loginBehavior = loginBehavior;
            
            FacebookSdk.GraphApiVersion = _settings.ApiVersion;
            FacebookSdk.IsDebugEnabled = true;
            
            SetDataProcessingOptions(_settings.DataProcessingOptions);
            
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.AppEvents);
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.Cache);
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.DeveloperErrors);
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.GraphApiDebugInfo);
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.GraphApiDebugWarning);
            FacebookSdk.AddLoggingBehavior(Xamarin.Facebook.LoggingBehavior.Requests);
            
            _callbackManager = Xamarin.Facebook.CallbackManagerFactory.Create();
            
            // Subscribed last so OnActivityResult never runs before _callbackManager is set.
            SubscribeToLifecycleEvents();
        }

        private static void SetDataProcessingOptions(DataProcessingOptions options)
        {
            // Country and state are passed only when both have values; if only one is set, both
            // are dropped and only the option names are applied.
            if (options.Country.HasValue && options.State.HasValue)
            {
                FacebookSdk.SetDataProcessingOptions(options.Options, options.Country.Value, options.State.Value);
            }
            else
            {
                FacebookSdk.SetDataProcessingOptions(options.Options);
            }
        }
        
        /// <summary>
        /// Must run before any AndroidFacebook is constructed. The app id is set before
        /// SdkInitialize so initialization uses it, and automatic app-event logging is enabled
        /// afterwards.
        /// </summary>
        public static void Initialize(Context context, string appId)
        {
            var sdkInitializeCallback = new InitializeCallback(() => { Log.Info("Facebook SDK Initialized"); });

            FacebookSdk.ApplicationId = appId;
            FacebookSdk.SdkInitialize(context, sdkInitializeCallback);
            FacebookSdk.AutoLogAppEventsEnabled = true;
        }

        /// <summary>
        /// Only detaches the lifecycle handlers; the SDK session and the cached permissions are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            Log.Info("Disposing");
            
            UnsubscribeFromLifecycleEvents();
        }

        /// <summary>
        /// Never null: returns an empty array when nothing is cached.
        /// </summary>
        public string[] GrantedPermissions => _currentPermissions ?? new string[0];

        public string Api => _settings.ApiVersion;
        
        public DateTime TokenExpirationTime
        {
            get
            {
                // Throws when there is no unexpired token, so read this only with a valid session.
                CheckSessionAndPermission();
                return AccessToken.CurrentAccessToken.Expires.ToDateTime();
            }
        }

        /// <summary>
        /// Checks the permissions cached from the last login or profile fetch, or the current
        /// token's permissions if none are cached, not the server.
        /// Throws if there is no valid session.
        /// </summary>
        public Task<bool> HasPermission(string permission)
        {
            CheckSessionAndPermission();
            // A cached empty array counts as cached and is used as is; only a null cache falls
            // back to the token's permissions, and then to an empty array.
            var permissions = _currentPermissions ?? AccessToken.CurrentAccessToken.Permissions?.ToArray() ?? new string[0];
            return Task.FromResult(permissions.Contains(permission));
        }

        public async Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
        {
            // A null or empty request defaults to public_profile alone.
            if (permissions == null || permissions.Length == 0)
                permissions = new []
                {
                    "public_profile"
                };

            var readPermissions = Permissions.GetRead(permissions);
            var writePermissions = Permissions.GetWrite(permissions);

            Log.Info($"Authenticate with permissions read = [{string.Join(", ", readPermissions)}], write = [{string.Join(", ", writePermissions)}]");
            var currentAccessToken = AccessToken.CurrentAccessToken;
            // A live token is reused without opening a dialog unless ignoreCachedToken is set. Its
            // permissions then replace the cache, and no write permissions are requested on this
            // path.
            if (currentAccessToken != null && !currentAccessToken.IsExpired && !ignoreCachedToken)
            {
                Log.Info($"Access token exists. GrantedPermissions = [{string.Join(", ", currentAccessToken.Permissions)}], DeclinedPermissions = [{string.Join(", ", currentAccessToken.DeclinedPermissions)}]");
                _currentPermissions = currentAccessToken.Permissions.ToArray();
                
                _appEvents.UpdateLogger(currentAccessToken.Token);
            }
            else
            {
                // The login dialog asks only for the read subset; write permissions are requested
                // separately below.
                var loginResult = await OpenDialog(() =>
                    AsyncUtil.Asynchronize(new FacebookCallback<LoginResult>(), clb =>
                    {
                        LoginManager.Instance.RegisterCallback(_callbackManager, clb);
                        LoginManager.Instance.SetLoginBehavior(_loginBehavior).LogInWithReadPermissions(_activity, readPermissions);
                    }));
                
                _currentPermissions = loginResult.AccessToken.Permissions.ToArray();
                
                Log.Info($"Logined successfully. GrantedPermissions = [{string.Join(", ", loginResult.AccessToken.Permissions)}], DeclinedPermissions = [{string.Join(", ", loginResult.AccessToken.DeclinedPermissions)}], RecentlyGrantedPermissions = [{string.Join(", ", loginResult.RecentlyGrantedPermissions)}], RecentlyDeniedPermissions = [{string.Join(", ", loginResult.RecentlyDeniedPermissions)}]");
                    
                // Write permissions are requested again only if some of them are neither granted
                // nor declined. Example: with two write permissions, one granted and none
                // declined, the intersection holds 1, and 1 < 2, so the request runs. If the other
                // one was declined, the count is 2 and the request is skipped.
                if (writePermissions.Any() && loginResult.AccessToken.DeclinedPermissions.Concat(_currentPermissions).Intersect(writePermissions).Count() < writePermissions.Length)
                {
                    Log.Info($"Requesting new write permissions [{string.Join(", ", writePermissions)}]");
                    // A cancelled write request is ignored, so authentication still succeeds with
                    // read permissions only; other exceptions propagate.
                    try
                    {
                        await RequestNewPermissions(writePermissions);
                    }
                    catch (FacebookUserCancelledException) {}
                }
                
                // The app-events logger is pointed at the new token on both paths.
                _appEvents.UpdateLogger(loginResult.AccessToken.Token);
            }

            // GetMe runs on both paths and overwrites the permission cache with the server's list.
            return await GetMe();
        }

        /// <summary>
        /// Runs the read dialog first, then the write dialog, each only when its subset is
        /// non-empty, and each completed dialog refreshes the cache. A cancel is logged and
        /// rethrown, so cancelling the read step skips the write step. The returned set is read
        /// from the current token, not from the dialog results.
        /// </summary>
        public async Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions)
        {
            var requested = permissions.ToArray();
            var readPermissions = Permissions.GetRead(requested);
            var writePermissions = Permissions.GetWrite(requested);

            if (readPermissions.Length > 0)
            {
                try
                {
                    var loginResult = await OpenDialog(() =>
                        AsyncUtil.Asynchronize(new FacebookCallback<LoginResult>(), clb =>
                        {
                            LoginManager.Instance.RegisterCallback(_callbackManager, clb);
                            LoginManager.Instance.SetLoginBehavior(_loginBehavior).LogInWithReadPermissions(_activity, readPermissions);
                        }));
                    _currentPermissions = loginResult.AccessToken.Permissions.ToArray();
                }
                catch (FacebookUserCancelledException ex)
                {
                    Log.Info("Read permission request canceled.", ex);
                    throw;
                }
            }
            
            if (writePermissions.Length > 0)
            {
                try
                {
                    var loginResult = await OpenDialog(() =>
                        AsyncUtil.Asynchronize(new FacebookCallback<LoginResult>(), clb =>
                        {
                            LoginManager.Instance.RegisterCallback(_callbackManager, clb);
                            LoginManager.Instance.SetLoginBehavior(_loginBehavior).LogInWithPublishPermissions(_activity, writePermissions);
                        }));
                    _currentPermissions = loginResult.AccessToken.Permissions.ToArray();
                }
                catch (FacebookUserCancelledException ex)
                {
                    Log.Info("Write permission request canceled.", ex);
                    throw;
                }
            }
            
            return new HashSet<string>(AccessToken.CurrentAccessToken.Permissions);
        }
        
        /// <summary>
        /// Opens the SDK's data-access reauthorization dialog and refreshes the cache from the
        /// returned token; a cancel is logged and rethrown to the caller.
        /// </summary>
        public async Task ReauthorizeDataAccess()
        {
            try
            {
                var loginResult = await OpenDialog(() =>
                    AsyncUtil.Asynchronize(new FacebookCallback<LoginResult>(), clb =>
                    {
                        LoginManager.Instance.RegisterCallback(_callbackManager, clb);
                        LoginManager.Instance.ReauthorizeDataAccess(_activity);
                    }));
                
                _currentPermissions = loginResult.AccessToken.Permissions.ToArray();
            }
            catch (FacebookUserCancelledException ex)
            {
                Log.Info("Reauthorization was canceled.", ex);
                throw;
            }
        }

        public bool IsDataAccessExpired()
        {
            // Throws when there is no unexpired token, before the data-access flag is read.
            CheckSessionAndPermission();
            return AccessToken.CurrentAccessToken.IsDataAccessExpired;
        }

        public void UpdateDataProcessingOptions(DataProcessingOptions options)
        {
            SetDataProcessingOptions(options);
        }

        /// <summary>
        /// Clears the cache first so GrantedPermissions is empty right after logout; the returned
        /// task is already completed.
        /// </summary>
        public Task Logout()
        {
            _currentPermissions = null;
            LoginManager.Instance.LogOut();

            return Task.FromResult(Unit.Nothing);
        }

        /// <summary>
        /// Requires a session; null or empty fields default to FacebookUserFields.All. The cache is
        /// replaced with the permissions the API returns, and the attached AccessToken is built
        /// from the SDK's current token, its expiration and its data-access expiration.
        /// </summary>
        public async Task<FacebookUser> GetMe(string[] userFields = null)
        {
            CheckSessionAndPermission();

            if (userFields == null || userFields.Length == 0)
                userFields = FacebookUserFields.All;
            
            var user = await _facebookApi.GetMe(AccessToken.CurrentAccessToken.Token, userFields, CancellationToken.None);
            _currentPermissions = user.Permissions;
            // TokenExpirationTime repeats the session check, so this throws if the token has
            // expired by the time the API call returns.
            user.AccessToken = new Facebook.Common.Model.AccessToken(AccessToken.CurrentAccessToken.Token, false, TokenExpirationTime, AccessToken.CurrentAccessToken.DataAccessExpirationTime.ToDateTime());
            
            return user;
        }

        public async Task<IEnumerable<FacebookFriend>> GetFriends()
        {
            // Checks twice before fetching: first the token's local permission list, then the
            // server through CheckRemotePermission.
            CheckSessionAndPermission("user_friends");
            await _facebookApi.CheckRemotePermission(AccessToken.CurrentAccessToken.Token, "user_friends", CancellationToken.None);
            
            return await _facebookApi.GetFriends(AccessToken.CurrentAccessToken.Token, CancellationToken.None);
        }

        /// <summary>
        /// Same two checks as GetFriends; excludedIds are passed through to the API unchanged.
        /// </summary>
        public async Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds)
        {
            CheckSessionAndPermission("user_friends");
            await _facebookApi.CheckRemotePermission(AccessToken.CurrentAccessToken.Token, "user_friends", CancellationToken.None);
            
            return await _facebookApi.GetInvitableFriends(AccessToken.CurrentAccessToken.Token, excludedIds, CancellationToken.None);
        }

        /// <summary>
        /// Asks the server rather than the cache, after a local session check.
        /// </summary>
        public Task<IEnumerable<string>> GetCurrentPermissionsAsync()
        {
            CheckSessionAndPermission();
            return _facebookApi.GetCurrentPermissions(AccessToken.CurrentAccessToken.Token, CancellationToken.None);
        }

        /// <summary>
        /// Shows a link share with the caption as title, plus the description, image URL and
        /// content URL. The dialog mode is chosen from the PostOgDialogBehavior name, upper-cased,
        /// in the same way as the login behavior. Returns whether a share result came back.
        /// </summary>
        public async Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink)
        {
            var shareDialog = new ShareDialog(_activity);

            var linkContent = new ShareLinkContent.Builder()
                .SetContentTitle(caption)
                .SetContentDescription(description)
                .SetImageUrl(Android.Net.Uri.Parse(imageUrl))
                .SetContentUrl(Android.Net.Uri.Parse(objectUrl))
                .JavaCast<ShareLinkContent.Builder>()
                .Build();

            var result = await OpenDialog(() =>
            {
                // A fresh callback is stored before the dialog shows, so OnActivityResult can
                // cancel this share if the activity returns Canceled without the callback manager
                // handling it.
                _activeSharerCallback = new FacebookCallback<SharerResult>();
                return AsyncUtil.Asynchronize(_activeSharerCallback, clb =>
                {
                    var dialogMode = ShareDialog.Mode.ValueOf(_settings.PostOgDialogBehavior.ToString().ToUpper());
                    ((FacebookDialogBase)shareDialog).RegisterCallback(_callbackManager, clb);
                    shareDialog.Show(linkContent, dialogMode);
                });
            });
            
            Log.Debug($"Shared post withPostId = {result.PostId}");
            return result != null;
        }

        public Task<string> PostPictureToStaging(Stream imageStream)
        {
            return _facebookApi.PostPictureToStaging(AccessToken.CurrentAccessToken.Token, imageStream, CancellationToken.None);
        }

        /// <summary>
        /// Each key/value pair becomes a string property of an Open Graph object, which is attached
        /// to the action under the ogObject name.
        /// </summary>
        public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject)
        {
            Log.Info("PostOgViaDialog");
            CheckSessionAndPermission();

            var pbuilder = new ShareOpenGraphObject.Builder();

            foreach (var kv in ogStoryParams)
            {
                pbuilder.PutString(kv.Key, kv.Value);
            }

            var graphObject = pbuilder.Build();

            var actionBuilder = new ShareOpenGraphAction.Builder()
                .SetActionType(ogAction);
            
            actionBuilder.PutObject(ogObject, graphObject);
            var action = actionBuilder.Build();

            return PostOgViaDialogInternal(action, ogObject);
		}

        /// <summary>
        /// Attaches the URL string to the action under the ogObject name instead of building an
        /// object.
        /// </summary>
        public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject)
        {
            Log.Info("PostOgViaDialog");
            CheckSessionAndPermission();

            var actionBuilder = new ShareOpenGraphAction.Builder()
                .SetActionType(ogAction);

            actionBuilder.PutString(ogObject, ogUrl);

            var action = actionBuilder.Build();
            return PostOgViaDialogInternal(action, ogObject);
        }

        /// <summary>
        /// ogObject also names the preview property, so it matches the key the action was built
        /// with. Returns true once the dialog completes, and anything thrown by the dialog
        /// propagates to the caller.
        /// </summary>
        private async Task<bool> PostOgViaDialogInternal(ShareOpenGraphAction action, string ogObject)
        {
            //Create the Open Graph Content object using the action
            var content = new ShareOpenGraphContent.Builder()
                .SetPreviewPropertyName(ogObject)
                .SetAction(action)
                .Build();

            var shareDialog = new ShareDialog(_activity);

            var result = await OpenDialog(() =>
            {
                _activeSharerCallback = new FacebookCallback<SharerResult>();
                return AsyncUtil.Asynchronize(_activeSharerCallback, clb =>
                {
                    var dialogMode = ShareDialog.Mode.ValueOf(_settings.PostOgDialogBehavior.ToString().ToUpper());
                    ((FacebookDialogBase)shareDialog).RegisterCallback(_callbackManager, clb);
                    shareDialog.Show(content, dialogMode);
                });
            });
            
            Log.Debug($"Shared og post withPostId = {result.PostId}");
            return true;
        }

        public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters)
        {
            return Task.FromResult(default(T));
        }
        
        /// <summary>
        /// Sends to explicit recipients with no filter.
        /// </summary>
        public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null)
        {
            return SendAppRequestImpl(title, message, inviteTokens, AppRequestFilter.None, data);
        }

        /// <summary>
        /// Filter-based request; the empty recipient list is ignored when the filter is not None,
        /// because a filter takes precedence in SendAppRequestImpl.
        /// </summary>
        public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null)
        {
            return SendAppRequestImpl(title, message, new string[]{}, filter, data);
        }

        /// <summary>
        /// Handlers return Task so that OpenDialog can await the firing before and after each
        /// dialog.
        /// </summary>
        public event Func<Task> DialogOpened
        {
            add { _dialogOpened.Fired += value; }
            remove { _dialogOpened.Fired -= value; }
        }

        public event Func<Task> DialogClosed
        {
            add { _dialogClosed.Fired += value; }
            remove { _dialogClosed.Fired -= value; }
        }

        public async Task<string> FetchDeferredAppLinkData()
        {
            // call this method to attempt to retrieve app link data from a previous installation of the app 
            // by this user on this device. Note that if you will not call it if you already use Deeplinking library 
            // (it uses this functionality itself)
            
            Log.Info("FetchDeferredAppLinkData");
            // The handler's Result task is awaited until the SDK reports the deferred link data
            // back.
            var handler = new DeferedCompletionHandler();
            AppLinkData.FetchDeferredAppLinkData(_activity.ApplicationContext, handler);
            var appLinkData = await handler.Result;

            // Returns an empty string, never null, when there is no data, no argument bundle or no
            // native URL in the bundle.
            if (appLinkData != null && appLinkData.ArgumentBundle != null)
            {
                //https://developers.facebook.com/docs/app-links/android#launching
                return appLinkData.ArgumentBundle.GetString("com.facebook.platform.APPLINK_NATIVE_URL") ?? string.Empty;
            }
            
            return string.Empty;
        }

        public Task UpdateToken(string accessToken)
        {
            Log.Info("UpdateToken");
            throw new System.NotSupportedException();
        }

        private async Task<AppRequestResult> SendAppRequestImpl(string title, string message, IEnumerable<string> facebookIds, AppRequestFilter filter, string data)
        {
            CheckSessionAndPermission();
            
            var builder = new GameRequestContent.Builder()
                .SetTitle(title)
                .SetMessage(message);

            // A filter other than None wins and the recipient list is ignored. Otherwise at most
            // the first 50 ids are joined with commas, so 60 ids give a list of 50.
            if (filter != AppRequestFilter.None)
            {
                builder.SetFilters(filter.ToGameReuestFilters());
            }
            else
            {
                builder.SetTo(string.Join(",", facebookIds.Take(50)));
            }

            if (data != null)
            {
                builder.SetData(data);
            }

            var gameRequestContent = builder.Build().JavaCast<GameRequestContent>();
            var gameRequestDialog = new GameRequestDialog(_activity);

            var inviteResult = await OpenDialog(() => AsyncUtil.Asynchronize(new FacebookCallback<GameRequestDialog.Result>(), clb =>
            {
                ((FacebookDialogBase)gameRequestDialog).RegisterCallback(_callbackManager, clb);
                ((FacebookDialogBase)gameRequestDialog).Show(gameRequestContent);
            }));

            // Missing recipients become an empty array, so string.Join below and callers always
            // get an array.
            var result = new  AppRequestResult(inviteResult.RequestId, inviteResult.RequestRecipients?.ToArray() ?? new string[0]);
            
            Log.Info("Invite successful with RequestId = " + result.RequestId);
            Log.Debug("RequestRecipients = " + string.Join(",", result.RequestRecipients));
            
            return result;
        }

        public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null)
        {
            _appEvents.LogEvent(name, parameters);
        }

        public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null)
        {
            _appEvents.LogEvent(name, valueToSum, parameters);
        }

        /// <summary>
        /// With useUserAccessToken, the user's token is used and a session is required. Otherwise
        /// the client access token from settings is used and no session check runs.
        /// </summary>
        public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false)
        {
            if (useUserAccessToken)
            {
                CheckSessionAndPermission();
                return UserPictureUtil.GetAuthenticatedUserPictureUri(AccessToken.CurrentAccessToken.Token, userId, width, height);
            }
            
            return UserPictureUtil.GetAuthenticatedUserPictureUri(_settings.ClientAccessToken, userId, width, height);
		}

        /// <summary>
        /// Checks the SDK's current token, not the cache. A null or expired token throws
        /// FacebookUnauthorizedCallException. If a permission is named and the token's list is null
        /// or lacks it, FacebookNoPermissionException carries that one name.
        /// </summary>
        private void CheckSessionAndPermission(string permission = null)
        {
            var currentAccessToken = AccessToken.CurrentAccessToken;
            if (currentAccessToken == null || currentAccessToken.IsExpired)
            {
                throw new FacebookUnauthorizedCallException();
            }

            if (permission != null)
            {
                if (currentAccessToken.Permissions == null || !currentAccessToken.Permissions.Contains(permission))
                {
                    throw new FacebookNoPermissionException(new[] { permission });
                }
            }
        }

        /// <summary>
        /// DialogOpened fires before the dialog and DialogClosed fires in finally. Closed is
        /// therefore raised even when the dialog throws or is cancelled, and even when an opened
        /// handler throws.
        /// </summary>
        private async Task<T> OpenDialog<T>(Func<Task<T>> func)
        {
            try
            {
                await _dialogOpened.Fire();
                return await func();
            }
            finally
            {
                await _dialogClosed.Fire();
            }
        }

        private void SubscribeToLifecycleEvents()
        {
            _lifecycle.Resulted += OnActivityResult;
            _lifecycle.Resumed += OnResume;
        }

        /// <summary>
        /// Called from Dispose; removes exactly the handlers SubscribeToLifecycleEvents added.
        /// </summary>
        private void UnsubscribeFromLifecycleEvents()
        {
            _lifecycle.Resulted -= OnActivityResult;
            _lifecycle.Resumed -= OnResume;
        }
        
        /// <summary>
        /// Activates the app events logger on every resume of the activity.
        /// </summary>
        private void OnResume()
        {
            // https://developers.facebook.com/docs/android/getting-started/#resume_and_pause
            AppEventsLogger.ActivateApp(_activity.Application);
        }

        /// <summary>
        /// Every activity result goes to the callback manager first. If the manager does not claim
        /// a Canceled result, the pending share callback receives OnCancel. The field is cleared
        /// after any result, whether handled or not.
        /// </summary>
        private void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (_callbackManager.OnActivityResult(requestCode, (int)resultCode, data) == false)
            {
                if (resultCode == Result.Canceled)
                {
                    _activeSharerCallback?.OnCancel();
                }
            }
            
            _activeSharerCallback = null;
        }
    }
}
