/*
 * Adapts an IFacebook client to the app's social-network interfaces. Each public operation runs
 * through WrapExceptionAsync, which turns Facebook exceptions into SocialNetworkException with a
 * classified error type, raises UserUnauthorized or UserChanged for those types, and retries calls
 * that failed for lack of a connection. While a Facebook dialog is open the game is paused,
 * through handlers subscribed in the constructor and removed in Dispose. Login uses the standard
 * permission set and, when the fallback flag is on, tries again once with the alternative set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Logging;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using DynamicConfig;
using Facebook.Common;
using Facebook.Common.Exceptions;
using Facebook.Common.Model;
using Monosyne;
using XLog;

namespace BB.SocialNetwork
{
  public class FacebookSocialNetwork : ISocialNetwork, IFacebookFeedpost, IDisposable
  {
    private static readonly Logger Log = LogManager.Default.GetLogger ("FacebookSocialNetwork");
    private readonly Game _game;
    private readonly IFacebook _facebook;
    private readonly FacebookLoginPermissionsStrategy _facebookLoginPermissionsStrategy;
    private readonly OpenGraphSettings _openGraphSettings;
    /// <summary>
    /// When true, avatar URIs come from the Facebook client; otherwise GetUserAvatarUri builds a
    /// public Graph URL itself.
    /// </summary>
    private readonly bool _useFacebookClientToken;

    public SocialNetworkType SocialNetworkType {
      get { return SocialNetworkType.Facebook; }
    }

    public string[] GrantedPermissions {
      get { return _facebook.GrantedPermissions; }
    }

    public string Api {
      get { return _facebook.Api; }
    }

    public FacebookSocialNetwork (Game game, IFacebook facebook, FacebookLoginPermissionsStrategy facebookLoginPermissionsStrategy, OpenGraphSettings openGraphSettings, IDynamicConfig dynamicConfig)
    {
      _facebook = facebook;
      _facebookLoginPermissionsStrategy = facebookLoginPermissionsStrategy;
      _game = game;
      _openGraphSettings = openGraphSettings;
      _useFacebookClientToken = dynamicConfig.Get<bool> ("stage_data:use_facebook_client_token");

      _facebook.DialogOpened += FacebookOnDialogOpenedAsync;
      _facebook.DialogClosed += FacebookOnDialogClosedAsync;
    }

    /// <summary>
    /// Starts with an empty handler, so WrapExceptionInternalAsync can raise it without a null
    /// check.
    /// </summary>
    public event Action UserUnauthorized = () => {
    };

    public event Action UserChanged = () => {
    };

    public Task<bool> PostToWallAsync (PostToWallMessage message)
    {
      return WrapExceptionAsync (() => _facebook.PostToWallViaDialog (
        message.UserId, message.Title, message.Caption, message.Description,
        message.PictureUrl, message.LinkUrl, message.Action), "share", maxNumOfRetries: 2);
    }

    /// <summary>
    /// Every key gets the OpenGraph prefix; with prefix "og:" and type "game", message.Callback is
    /// stored under "og:game". Extra parameters are written after the fixed entries, so a parameter
    /// named title replaces message.Title.
    /// </summary>
    public async Task<bool> PostOpenGraphAsync (PostOpenGraphMessage message)
    {
      string ogTpl = _openGraphSettings.OpenGraphPrefix;
      var ogStoryParams = new Dictionary<string, string> {
        [ogTpl + message.Type] = message.Callback,
        [ogTpl + "title"] = message.Title,
        [ogTpl + "description"] = message.Description
      };
      if (message.Parameters != null) {
        foreach (var pair in message.Parameters) {
          ogStoryParams[ogTpl + pair.Key] = pair.Value.ToString ();
        }
      }

      return await WrapExceptionAsync (() => _facebook.PostOgViaDialog (message.Action, ogStoryParams, message.Type), "share", maxNumOfRetries: 2);
    }

    public Task<string> PostPictureToStagingAsync (System.IO.Stream imageStream)
    {
      return WrapExceptionAsync (() => _facebook.PostPictureToStaging (imageStream), "post image", maxNumOfRetries: 2);
    }

    public Task<SocialNetworkUserInfo> AuthenticateAsync ()
    {
      // With the fallback flag off, a failed standard login reaches the caller unchanged.
      if (_facebookLoginPermissionsStrategy.PermissionsFallbackEnabled) {
        return AuthenticateWithFallbackAsync ();
      }

      return AuthenticateWithPermissionsAsync (_facebookLoginPermissionsStrategy.PermissionsStandard);
    }

    public Task LogoutAsync ()
    {
      return WrapExceptionAsync (() => _facebook.Logout (), "logout", maxNumOfRetries: 2);
    }

    public Task<SocialNetworkInvite> InviteFriendsAsync (ISocialMessage message, IEnumerable<string> requestTokens)
    {
      return WrapInviteRequestAsync (() => _facebook.SendAppRequest (message.Title, message.Message, requestTokens, message.Data));
    }

    public Task<SocialNetworkInvite> InviteNonPlayingFriendsAsync (ISocialMessage message)
    {
      return WrapInviteRequestAsync (() => _facebook.SendAppRequest (message.Title, message.Message, AppRequestFilter.NotUsingApp, null));
    }

    /// <summary>
    /// Only a SocialNetworkException, thrown after retries run out, becomes false; any other
    /// exception propagates to the caller.
    /// </summary>
    public async Task<bool> HasPermissionAsync (SocialNetworkPermission permission)
    {
      try {
        return await WrapExceptionAsync (() => _facebook.HasPermission (SocialToFacebookPermission (Enumerable.Repeat (permission, 1)).First ()),
          "permissions", maxNumOfRetries: 2);
      } catch (SocialNetworkException e) {
        Log.Error ("HasPermission call failed", e);
        return false;
      }
    }

    public async Task<bool> RequestPermissionAsync (string source, params SocialNetworkPermission[] requestedPermissions)
    {
      IEnumerable<string> requestedFbPermissions;
      try {
        Log.Info (LogCategory.Social, "Aquiring permissions: " + string.Join (",", requestedPermissions));
        Log.Info ("Source: " + source);

        // A lazy sequence, re-enumerated each time it is used below: in the request, in the error
        // log and in the superset check.
        requestedFbPermissions = SocialToFacebookPermission (requestedPermissions);
        return await WrapExceptionAsync (async () => {
          HashSet<string> newGrantedPermissions;
          try {
            newGrantedPermissions = await _facebook.RequestNewPermissions (requestedFbPermissions);
          } catch (Exception e) {
            Log.Error (LogCategory.Social, "Unable to request new permissions " + string.Join (",", requestedFbPermissions), e);
            throw;
          }

          // True only if every requested permission is now granted; asking for email and
          // user_friends when only email comes back yields false.
          return newGrantedPermissions.IsSupersetOf (requestedFbPermissions);
        }, "permissions", maxNumOfRetries: 2);
      } catch (SocialNetworkException) {
        return false;
      }
    }

    public Task<SocialNetworkUserInfo> GetMeAsync ()
    {
      return WrapExceptionAsync (async () => {
        var fbUser = await _facebook.GetMe (null);
        return CreateSocialUser (fbUser);
      }, "user_info", maxNumOfRetries: 2);
    }

    public Task<string> FetchDeferedDeepLinksAsync ()
    {
      // A retry count of 1 takes the single-attempt path in WrapExceptionAsync, with no retry
      // loop.
      return WrapExceptionAsync (() => _facebook.FetchDeferredAppLinkData (), "apprequests", maxNumOfRetries: 1);
    }

    public string GetUserAvatarUri (string userSnId, int width, int height)
    {
      if (_useFacebookClientToken) {
        return _facebook.GetAuthenticatedUserPictureUri (userSnId, width, height, false);
      } else {
        // Width and height go straight into the query string; user 42 at 100 by 100 gives
        // .../42/picture?width=100&height=100.
        return string.Format ("https://graph.facebook.com/{0}/picture?width={1}&height={2}", userSnId, width, height);
      }
    }

    public void Dispose ()
    {
      _facebook.DialogOpened -= FacebookOnDialogOpenedAsync;
      _facebook.DialogClosed -= FacebookOnDialogClosedAsync;
    }

    /// <summary>
    /// Closing a dialog resumes the game; FacebookOnDialogOpenedAsync below pauses it.
    /// </summary>
    private Task FacebookOnDialogClosedAsync ()
    {
      _game.SetActive (true);
      return Core.Utils.TaskUtils.CompletedTask;
    }

    private Task FacebookOnDialogOpenedAsync ()
    {
      _game.SetActive (false);
      return Core.Utils.TaskUtils.CompletedTask;
    }

    /// <summary>
    /// Permissions without a case here yield nothing, so the result can be shorter than the input.
    /// </summary>
    private static IEnumerable<string> SocialToFacebookPermission (IEnumerable<SocialNetworkPermission> permissions)
    {
      foreach (var permission in permissions) {
        switch (permission) {
        case SocialNetworkPermission.Friends:
          yield return "user_friends";
          break;
        case SocialNetworkPermission.Email:
          yield return "email";
          break;
        case SocialNetworkPermission.Sharing:
          yield return "publish_actions";
          break;
        }
      }
    }

    /// <summary>
    /// Maps known exception subtypes to error types; any other FacebookException becomes Unknown,
    /// which AuthenticateWithFallbackAsync treats like NoAuth.
    /// </summary>
    private static SocialErrorType GetErrorTypeFromException (FacebookException facebookException)
    {
      if (facebookException is FacebookNoPermissionException) {
        return SocialErrorType.NoPermission;
      }

      if (facebookException is FacebookUserChangedException) {
        return SocialErrorType.UserChanged;
      }

      if (facebookException is FacebookUnauthorizedCallException) {
        return SocialErrorType.NoAuth;
      }

      if (facebookException is FacebookUserCancelledException) {
        return SocialErrorType.Canceled;
      }

      return SocialErrorType.Unknown;
    }

    private static SocialNetworkUserInfo CreateSocialUser (FacebookUser facebookUser)
    {
      var user = new SocialNetworkUserInfo {
        AccessToken = facebookUser.AccessToken.Token,
        Id = facebookUser.Id,
      };

      return user;
    }

    private Task<SocialNetworkInvite> WrapInviteRequestAsync (Func<Task<AppRequestResult>> inviteFunc)
    {
      return WrapExceptionAsync (async () => {
        var requestResult = await inviteFunc ();
        return new SocialNetworkInvite {
          RequestId = requestResult.RequestId,
          Recipients = requestResult.RequestRecipients.ToArray (requestResult.RequestRecipients.Count)
        };
      }, "apprequests", maxNumOfRetries: 2);
    }

    private async Task<SocialNetworkUserInfo> AuthenticateWithFallbackAsync ()
    {
      try {
        return await AuthenticateWithPermissionsAsync (_facebookLoginPermissionsStrategy.PermissionsStandard);
      } catch (SocialNetworkException exception) {
        // Only NoAuth and Unknown lead to a second attempt with the alternative permissions; other
        // error types are rethrown. A failed second attempt also propagates, and the warning is
        // logged only when that attempt succeeds.
        if (exception.ErrorType == SocialErrorType.NoAuth || exception.ErrorType == SocialErrorType.Unknown) {
          var user = await AuthenticateWithPermissionsAsync (_facebookLoginPermissionsStrategy.PermissionsAlternative);
          Log.Warn (LogCategory.Social, "FB Login was performed with another permissions set", exception);
          return user;
        }

        throw;
      }
    }

    private Task<SocialNetworkUserInfo> AuthenticateWithPermissionsAsync (string[] permissions)
    {
      return WrapExceptionAsync (async () => {
        var fbUser = await _facebook.Authenticate (permissions, false);
        return CreateSocialUser (fbUser);
      }, "login screen", maxNumOfRetries: 2);
    }

    /// <summary>
    /// Only NoResponseException is retried, which WrapExceptionInternalAsync produces from
    /// FacebookNoInternetException. With maxNumOfRetries 2, a first no-internet failure is logged
    /// and retried and a second one is rethrown; any other error ends the loop at once.
    /// </summary>
    private async Task<T> WrapExceptionAsync<T> (Func<Task<T>> taskFunc, string source, int maxNumOfRetries)
    {
      if (maxNumOfRetries == 1) {
        return await WrapExceptionInternalAsync (taskFunc, source);
      }

      for (int trialNo = 1; ; trialNo++) {
        try {
          return await WrapExceptionInternalAsync (taskFunc, source);
        } catch (NoResponseException e) {
          if (trialNo == maxNumOfRetries) {
            throw;
          }

          Log.Info (LogCategory.Social | LogCategory.Network, $"Retrying Facebook call from source '{source}'", e);
        }
      }
    }

    /// <summary>
    /// Both catch paths keep the original exception as the inner exception. The events are raised
    /// before the throw, so listeners react before the caller sees the error.
    /// </summary>
    private async Task<T> WrapExceptionInternalAsync<T> (Func<Task<T>> taskFunc, string source)
    {
      try {
        return await taskFunc ();
      } catch (FacebookNoInternetException noInternetException) {
        throw new NoResponseException (noInternetException.Message, noInternetException);
      } catch (FacebookException exception) {
        Log.Error (LogCategory.Social | LogCategory.Network, "Facebook call failed", exception);
        var errorType = GetErrorTypeFromException (exception);

        if (errorType == SocialErrorType.NoAuth) {
          UserUnauthorized ();
        } else if (errorType == SocialErrorType.UserChanged) {
          UserChanged ();
        }

        throw new SocialNetworkException ("Social network call failed", exception, errorType);
      }
    }

    /// <summary>
    /// Adapts non-generic calls to the generic wrapper by returning Unit.Nothing, so both kinds
    /// share one retry and error path.
    /// </summary>
    private Task WrapExceptionAsync (Func<Task> taskFunc, string source, int maxNumOfRetries)
    {
      return WrapExceptionAsync (async () => {
        await taskFunc ();
        return Unit.Nothing;
      }, source, maxNumOfRetries);
    }
  }
}
