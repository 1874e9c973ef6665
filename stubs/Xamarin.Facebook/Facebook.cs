// Stand-in for the Facebook Android SDK binding (Xamarin.Facebook core): the SDK initializes, nobody is signed in, and with no network every Graph request ends with a connection error.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Org.Json;

namespace Xamarin.Facebook
{
    public static class FacebookSdk
    {
        private static readonly HashSet<LoggingBehavior> LoggingBehaviors = new HashSet<LoggingBehavior>();

        public static bool IsInitialized { get; private set; }
        public static string ApplicationId { get; set; }
        public static string GraphApiVersion { get; set; }
        public static bool IsDebugEnabled { get; set; }
        public static bool AutoLogAppEventsEnabled { get; set; }
        public static string[] DataProcessingOptions { get; private set; }

        /// <summary>
        /// Only sets IsInitialized and calls the callback at once on the calling thread;
        /// ApplicationId is not read from the app's manifest as the SDK does.
        /// </summary>
        public static void SdkInitialize(Context applicationContext, IInitializeCallback callback)
        {
            IsInitialized = true;
            callback?.OnInitialized();
        }

        public static void SetDataProcessingOptions(string[] options)
        {
            DataProcessingOptions = options;
        }

        /// <summary>
        /// country and state are dropped here; the SDK keeps them with the options.
        /// </summary>
        public static void SetDataProcessingOptions(string[] options, int country, int state)
        {
            DataProcessingOptions = options;
        }

        public static void AddLoggingBehavior(LoggingBehavior behavior)
        {
            lock (LoggingBehaviors)
            {
                LoggingBehaviors.Add(behavior);
            }
        }

        public interface IInitializeCallback : Android.Runtime.IJavaObject
        {
            void OnInitialized();
        }
    }

    public enum LoggingBehavior
    {
        AppEvents,
        Cache,
        DeveloperErrors,
        GraphApiDebugInfo,
        GraphApiDebugWarning,
        IncludeAccessTokens,
        IncludeRawResponses,
        Requests
    }

    public enum HttpMethod
    {
        Get,
        Post,
        Delete
    }

    public class FacebookException : Java.Lang.Throwable
    {
        public FacebookException(string message) : base(message)
        {
        }
    }

    public class FacebookAuthorizationException : FacebookException
    {
        public FacebookAuthorizationException(string message) : base(message)
        {
        }
    }

    public class FacebookOperationCanceledException : FacebookException
    {
        public FacebookOperationCanceledException(string message) : base(message)
        {
        }
    }

    public interface IFacebookCallback : Android.Runtime.IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager : Android.Runtime.IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();

        /// <summary>No SDK activity is ever started here, so no activity result belongs to the SDK.</summary>
        private sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    /// <summary>Nobody is signed in on this host: there is never a current token.</summary>
    public class AccessToken : Java.Lang.Object
    {
        private AccessToken()
        {
        }

        public static AccessToken CurrentAccessToken => null;

        public string Token { get; private set; }
        public Java.Util.Date Expires { get; private set; }
        public Java.Util.Date DataAccessExpirationTime { get; private set; }
        public bool IsExpired => Expires == null || !Expires.After(new Java.Util.Date());
        public bool IsDataAccessExpired => DataAccessExpirationTime == null || !DataAccessExpirationTime.After(new Java.Util.Date());
        public ICollection<string> Permissions { get; private set; } = new List<string>();
        public ICollection<string> DeclinedPermissions { get; private set; } = new List<string>();
    }

    public class FacebookRequestError : Java.Lang.Object
    {
        private readonly Category _category;

        public FacebookRequestError(int errorCode, string errorMessage, Category category)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            _category = category;
        }

        public int ErrorCode { get; }
        public string ErrorMessage { get; }

        public Category GetCategory() => _category;

        public enum Category
        {
            LoginRecoverable,
            Other,
            Transient
        }
    }

    public class GraphResponse : Java.Lang.Object
    {
        public GraphResponse(FacebookRequestError error)
        {
            Error = error;
        }

        public FacebookRequestError Error { get; }
        public JSONObject JSONObject => null;
        public JSONArray JSONArray => null;
        public string RawResponse => null;
    }

    /// <summary>A Graph API request; there is no network, so executing it reports a connection error to its callback.</summary>
    public class GraphRequest : Java.Lang.Object
    {
        private readonly Action<GraphResponse> _complete;

        /// <summary>
        /// accessToken and httpMethod are ignored here, and Version is never used.
        /// </summary>
        public GraphRequest(AccessToken accessToken, string graphPath, Bundle parameters, HttpMethod httpMethod, ICallback callback)
            : this(graphPath, parameters, r => callback?.OnCompleted(r))
        {
        }

        private GraphRequest(string graphPath, Bundle parameters, Action<GraphResponse> complete)
        {
            GraphPath = graphPath;
            Parameters = parameters ?? new Bundle();
            _complete = complete;
        }

        public string GraphPath { get; }
        public Bundle Parameters { get; set; }
        public string Version { get; set; }

        public static GraphRequest NewMeRequest(AccessToken accessToken, IGraphJSONObjectCallback callback)
        {
            return new GraphRequest("me", null, r => callback?.OnCompleted(null, r));
        }

        public static GraphRequest NewMyFriendsRequest(AccessToken accessToken, IGraphJSONArrayCallback callback)
        {
            return new GraphRequest("me/friends", null, r => callback?.OnCompleted(null, r));
        }

        public static GraphRequest NewGraphPathRequest(AccessToken accessToken, string graphPath, ICallback callback)
        {
            return new GraphRequest(accessToken, graphPath, null, HttpMethod.Get, callback);
        }

        /// <summary>
        /// The callback runs on a thread-pool thread with code -1 and category Transient, without
        /// any request being sent; the SDK delivers Graph callbacks on the main thread.
        /// </summary>
        public void ExecuteAsync()
        {
            Task.Run(() => _complete(new GraphResponse(new FacebookRequestError(-1, "No network connection", FacebookRequestError.Category.Transient))));
        }

        public interface ICallback : Android.Runtime.IJavaObject
        {
            void OnCompleted(GraphResponse response);
        }

        public interface IGraphJSONObjectCallback : Android.Runtime.IJavaObject
        {
            void OnCompleted(JSONObject obj, GraphResponse response);
        }

        public interface IGraphJSONArrayCallback : Android.Runtime.IJavaObject
        {
            void OnCompleted(JSONArray objects, GraphResponse response);
        }
    }
}

namespace Xamarin.Facebook.Login
{
    public sealed class LoginBehavior : Java.Lang.Object
    {
        private static readonly string[] Names = { "NATIVE_WITH_FALLBACK", "NATIVE_ONLY", "KATANA_ONLY", "WEB_ONLY", "WEB_VIEW_ONLY", "DIALOG_ONLY", "DEVICE_AUTH" };

        private readonly string _name;

        private LoginBehavior(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Each call builds a new instance, so two results for one name are not the same object,
        /// and an unknown name throws Throwable where Java's valueOf throws
        /// IllegalArgumentException.
        /// </summary>
        public static LoginBehavior ValueOf(string name)
        {
            if (Array.IndexOf(Names, name) < 0)
            {
                throw new Java.Lang.Throwable("No enum constant LoginBehavior." + name);
            }

            return new LoginBehavior(name);
        }

        public override string ToString() => _name;
    }

    public class LoginResult : Java.Lang.Object
    {
        public AccessToken AccessToken { get; }
        public ICollection<string> RecentlyGrantedPermissions { get; } = new List<string>();
        public ICollection<string> RecentlyDeniedPermissions { get; } = new List<string>();
    }

    /// <summary>Sign-in cannot happen here: every login answers the registered callback with an authorization error.</summary>
    public class LoginManager : Java.Lang.Object
    {
        private IFacebookCallback _callback;

        public static LoginManager Instance { get; } = new LoginManager();

        /// <summary>
        /// callbackManager is ignored; the callback is kept directly and a later call replaces it.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback)
        {
            _callback = callback;
        }

        /// <summary>
        /// The behavior is ignored here.
        /// </summary>
        public LoginManager SetLoginBehavior(LoginBehavior loginBehavior) => this;

        public void LogInWithReadPermissions(Android.App.Activity activity, ICollection<string> permissions) => RefuseSignIn();

        public void LogInWithPublishPermissions(Android.App.Activity activity, ICollection<string> permissions) => RefuseSignIn();

        public void ReauthorizeDataAccess(Android.App.Activity activity) => RefuseSignIn();

        public void LogOut()
        {
        }

        /// <summary>
        /// The error arrives synchronously inside the login call, before it returns, not later
        /// through the callback manager's OnActivityResult as in the SDK.
        /// </summary>
        private void RefuseSignIn()
        {
            _callback?.OnError(new FacebookAuthorizationException("Facebook sign-in is not available on this host."));
        }
    }
}

namespace Xamarin.Facebook.AppEvents
{
    /// <summary>There is no network to send app events to: they are dropped.</summary>
    public class AppEventsLogger : Java.Lang.Object
    {
        private AppEventsLogger()
        {
        }

        public static void ActivateApp(Android.App.Application application)
        {
        }

        public static AppEventsLogger NewLogger(Context context) => new AppEventsLogger();

        public void LogEvent(string eventName)
        {
        }

        public void LogEvent(string eventName, Bundle parameters)
        {
        }

        public void LogEvent(string eventName, double valueToSum, Bundle parameters)
        {
        }

        public void Flush()
        {
        }
    }
}

namespace Xamarin.Facebook.AppLinks
{
    public class AppLinkData : Java.Lang.Object
    {
        private AppLinkData()
        {
        }

        public Bundle ArgumentBundle { get; private set; }

        /// <summary>No earlier install left a deferred link here: the handler gets null.</summary>
        public static void FetchDeferredAppLinkData(Context context, ICompletionHandler completionHandler)
        {
            Task.Run(() => completionHandler.OnDeferredAppLinkDataFetched(null));
        }

        public interface ICompletionHandler : Android.Runtime.IJavaObject
        {
            void OnDeferredAppLinkDataFetched(AppLinkData appLinkData);
        }
    }
}
