/*
 * Wraps a limited Facebook client behind the full IFacebook interface. Login, logout, the user
 * profile, picture URIs, dialog events, Api and data-processing options go to the wrapped client,
 * with Authenticate narrowed to the permissions allowed by dynamic config. Every other member logs
 * a warning, then either returns a fixed value or throws
 * FacebookNotSupportedInLimitedModeException. Some of them also raise FacebookUsageRestricted on
 * the shared aggregator so a listener can react.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using DynamicConfig;
using Facebook.Common;
using Facebook.Common.Model;
using XLog;

namespace BB.Features.SocialNetwork.Facebook
{
  public class LimitedFacebookProxy : IFacebook
  {
    /// <summary>
    /// Static, so all proxies write through one logger.
    /// </summary>
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LimitedFacebookProxy));

    private readonly ILimitedFacebook _facebook;
    private readonly FacebookEventAggregator _facebookEventAggregator;
    private readonly string[] _limitedModeAllowedPermissions;

    public LimitedFacebookProxy(ILimitedFacebook facebook, FacebookEventAggregator facebookEventAggregator, IDynamicConfig dynamicConfig)
    {
      _facebook = facebook;
      _facebookEventAggregator = facebookEventAggregator;
      // The allow-list is read once here from the facebook:limited_login:permissions_limited key
      // and kept for the proxy's lifetime.
      _limitedModeAllowedPermissions = dynamicConfig.GetArrayOf<string>("facebook:limited_login:permissions_limited");
    }

    /// <summary>
    /// Limited mode reports no granted permissions; each read logs a warning but raises no event.
    /// </summary>
    public string[] GrantedPermissions
    {
      get
      {
        LogAndRaiseIfRequired(nameof(GrantedPermissions));
        return Array.Empty<string>();
      }
    }

    public string Api => _facebook.Api;
    /// <summary>
    /// Returns DateTime.MinValue on every read, after logging.
    /// </summary>
    public DateTime TokenExpirationTime
    {
      get
      {
        LogAndRaiseIfRequired(nameof(TokenExpirationTime));
        return DateTime.MinValue;
      }
    }

    /// <summary>
    /// Requested permissions are narrowed to the configured allow-list before the limited client
    /// authenticates.
    /// </summary>
    public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
    {
      return _facebook.Authenticate(PrepareAllowedAuthenticatePermissions(permissions));
    }

    /// <summary>
    /// The method is not async, so the exception is thrown straight at the call site rather than
    /// returned as a faulted task. The warning is logged first.
    /// </summary>
    public Task<HashSet<string>> RequestNewPermissions(IEnumerable<string> permissions)
    {
      LogAndRaiseIfRequired(nameof(RequestNewPermissions));
      throw new FacebookNotSupportedInLimitedModeException(nameof(RequestNewPermissions));
    }

    /// <summary>
    /// Raises the restricted-use event so the listener can trigger its notification, then completes
    /// without doing anything else.
    /// </summary>
    public Task ReauthorizeDataAccess()
    {
      LogAndRaiseIfRequired(nameof(ReauthorizeDataAccess), true);
      return Task.CompletedTask;
    }

    /// <summary>
    /// Always reports data access as expired.
    /// </summary>
    public bool IsDataAccessExpired()
    {
      LogAndRaiseIfRequired(nameof(IsDataAccessExpired));
      return true;
    }
    
    public void UpdateDataProcessingOptions(DataProcessingOptions options)
    {
      _facebook.UpdateDataProcessingOptions(options);
    }

    public Task Logout()
    {
      return _facebook.Logout();
    }

    public Task<FacebookUser> GetMe(string[] userFields = null)
    {
      return _facebook.GetMe();
    }

    /// <summary>
    /// Friends lists come back empty, and the call also raises the restricted-use event.
    /// </summary>
    public Task<IEnumerable<FacebookFriend>> GetFriends()
    {
      LogAndRaiseIfRequired(nameof(GetFriends), true);
      return Task.FromResult(Enumerable.Empty<FacebookFriend>());
    }

    /// <summary>
    /// Handlers are attached to and removed from the wrapped client's events, so they fire when the
    /// limited client opens or closes a dialog.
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

    public Task<IEnumerable<FacebookFriend>> GetInvitableFriends(IEnumerable<string> excludedIds)
    {
      LogAndRaiseIfRequired(nameof(GetInvitableFriends), true);
      return Task.FromResult(Enumerable.Empty<FacebookFriend>());
    }

    public Task<IEnumerable<string>> GetCurrentPermissionsAsync()
    {
      LogAndRaiseIfRequired(nameof(GetCurrentPermissionsAsync));
      return Task.FromResult(Enumerable.Empty<string>());
    }

    /// <summary>
    /// The dialog posts, the staging upload and PostActivity all raise the restricted-use event.
    /// They report failure with false, an empty string or default(T), which is null for a reference
    /// type.
    /// </summary>
    public Task<bool> PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink)
    {
      LogAndRaiseIfRequired(nameof(PostToWallViaDialog), true);
      return Task.FromResult(false);
    }

    public Task<string> PostPictureToStaging(Stream imageStream)
    {
      LogAndRaiseIfRequired(nameof(PostPictureToStaging), true);
      return Task.FromResult(string.Empty);
    }

    public Task<bool> PostOgViaDialog(string ogAction, Dictionary<string, string> ogStoryParams, string ogObject)
    {
      LogAndRaiseIfRequired(nameof(PostOgViaDialog), true);
      return Task.FromResult(false);
    }

    public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject)
    {
      LogAndRaiseIfRequired(nameof(PostOgViaDialog), true);
      return Task.FromResult(false);
    }

    public Task<T> PostActivity<T>(string appId, Dictionary<string, string> parameters)
    {
      LogAndRaiseIfRequired(nameof(PostActivity), true);
      return Task.FromResult(default(T));
    }

    /// <summary>
    /// Both SendAppRequest overloads log and throw without raising the restricted-use event.
    /// </summary>
    public Task<AppRequestResult> SendAppRequest(string title, string message, IEnumerable<string> inviteTokens, string data = null)
    {
      LogAndRaiseIfRequired(nameof(SendAppRequest));
      throw new FacebookNotSupportedInLimitedModeException(nameof(SendAppRequest));
    }

    public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null)
    {
      LogAndRaiseIfRequired(nameof(SendAppRequest));
      throw new FacebookNotSupportedInLimitedModeException(nameof(SendAppRequest));
    }

    /// <summary>
    /// Reports every permission as missing, logging each check.
    /// </summary>
    public Task<bool> HasPermission(string permission)
    {
      LogAndRaiseIfRequired(nameof(HasPermission));
      return Task.FromResult(false);
    }

    public Task<string> FetchDeferredAppLinkData()
    {
      LogAndRaiseIfRequired(nameof(FetchDeferredAppLinkData));
      return Task.FromResult(string.Empty);
    }

    /// <summary>
    /// The token is not stored or passed on; the call only logs.
    /// </summary>
    public Task UpdateToken(string accessToken)
    {
      LogAndRaiseIfRequired(nameof(UpdateToken));
      return Task.CompletedTask;
    }

    /// <summary>
    /// Both LogEvent overloads only write a warning, so no event reaches the wrapped client.
    /// </summary>
    public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null)
    {
      LogAndRaiseIfRequired(nameof(LogEvent));
    }

    public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null)
    {
      LogAndRaiseIfRequired(nameof(LogEvent));
    }

    public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false)
    {
      return _facebook.GetAuthenticatedUserPictureUri(userId, width, height);
    }
    
    private string[] PrepareAllowedAuthenticatePermissions(string[] permissions)
    {
      // Null permissions, the default on Authenticate, are passed on as null. Duplicate
      // entries collapse to one. For example, {"email","public_profile","user_friends"} with an
      // allowed set of {"public_profile"} gives {"public_profile"}.
      return permissions?.Intersect(_limitedModeAllowedPermissions).ToArray();
    }

    /// <summary>
    /// Every unsupported call logs a warning naming the method. raiseEvent, false by default,
    /// decides whether the aggregator also broadcasts, always with FacebookUsageSource.Default, so
    /// subscribers cannot tell which call was blocked.
    /// </summary>
    private void LogAndRaiseIfRequired(string methodName, bool raiseEvent = false)
    {
      // nameof(methodName) yields the literal text methodName, so a message reads, for example,
      // "(methodName=GetFriends)".
      Log.Warn($"Unsupported call in facebook limited mode ({nameof(methodName)}={methodName})");
      if (raiseEvent)
      {
        // Because only Default is raised, FacebookEventListenerController picks
        // FacebookLimitedNotification for every event from this proxy.
        _facebookEventAggregator.FacebookUsageRestricted.Raise(FacebookUsageSource.Default);
      }
    }
  }
}
