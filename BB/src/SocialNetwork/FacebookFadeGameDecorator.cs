/*
 * Forwards Facebook calls to a wrapped instance while showing a fade node over the game whenever a
 * Facebook dialog is open. Dialog events are hooked on the wrapped instance in the constructor.
 * Opening a dialog adds the fade node as a game component on the game thread, and closing one
 * removes it there. Handlers subscribed through this class's events are passed straight to the
 * wrapped instance rather than stored here. GetInvitableFriends is the one call not forwarded; it
 * returns an empty sequence.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.MonosyneExt.Scene;
using Facebook.Common;
using Facebook.Common.Model;
using Monosyne;
using Monosyne.Threading;

namespace BB.SocialNetwork
{
    public class FacebookFadeGameDecorator : IFacebook, IDisposable
    {
        /// <summary>
        /// Value handed to the FadeNode constructor.
        /// </summary>
        private const float Fade = 0.8f;
        private readonly IFacebook _facebook;
        private readonly Game _game;
        /// <summary>
        /// Schedules work on the game thread's scheduler, so scene changes happen there whatever
        /// thread raises the dialog events.
        /// </summary>
        private readonly TaskFactory _taskFactory;
        private readonly FadeNode _fadeSceneObject;


        /// <summary>
        /// Adding or removing a handler acts on the wrapped instance directly, so external handlers
        /// run alongside this class's own fade handlers on that instance.
        /// </summary>
        public event Func<Task> DialogOpened
        {
            add { _facebook.DialogOpened += value; }
            remove { _facebook.DialogOpened -= value; }
        }
        
        public event Func<Task> DialogClosed
        {
            add { _facebook.DialogClosed += value; }
            remove { _facebook.DialogClosed -= value; }
        }

        public FacebookFadeGameDecorator(IFacebook facebook, Game game)
        {
            _facebook = facebook;
            _game = game;
            _taskFactory = new TaskFactory(_game.Platform.GameThreadEnvironment.TaskScheduler);
            _fadeSceneObject = new FadeNode(_game, Fade);

            // These handlers stay hooked for the object's lifetime, and Dispose removes both.
            _facebook.DialogOpened += FacebookOnDialogOpenedAsync;
            _facebook.DialogClosed += FacebookOnDialogClosedAsync;
        }
          
        public string[] GrantedPermissions => _facebook.GrantedPermissions;
        public string Api => _facebook.Api;
        public DateTime TokenExpirationTime => _facebook.TokenExpirationTime;

        /// <summary>
        /// This and the remaining members, apart from GetInvitableFriends, pass their arguments
        /// unchanged to the wrapped instance and return its result.
        /// </summary>
        public Task<FacebookUser> Authenticate(string[] permissions = null, bool ignoreCachedToken = false)
        {
            return _facebook.Authenticate(permissions, ignoreCachedToken);
        }

        public string GetAuthenticatedUserPictureUri(string userId, int width, int height, bool useUserAccessToken = false)
        {
            return _facebook.GetAuthenticatedUserPictureUri(userId, width, height, useUserAccessToken);
        }

        public Task<System.Collections.Generic.HashSet<string>> RequestNewPermissions(System.Collections.Generic.IEnumerable<string> permissions)
        {
            return _facebook.RequestNewPermissions(permissions);
        }

        public Task ReauthorizeDataAccess()
        {
            return _facebook.ReauthorizeDataAccess();
        }

        public bool IsDataAccessExpired()
        {
            return _facebook.IsDataAccessExpired();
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
            return _facebook.GetMe(userFields);
        }

        public Task<System.Collections.Generic.IEnumerable<FacebookFriend>> GetFriends()
        {
            return _facebook.GetFriends();
        }

        public Task<System.Collections.Generic.IEnumerable<FacebookFriend>> GetInvitableFriends(System.Collections.Generic.IEnumerable<string> excludedIds)
        {
            // Ignores the excluded ids and never contacts the wrapped instance, so the result is
            // always empty.
            return Task.FromResult(Enumerable.Empty<FacebookFriend>());
        }

        public Task<System.Collections.Generic.IEnumerable<string>> GetCurrentPermissionsAsync()
        {
            return _facebook.GetCurrentPermissionsAsync();
        }

        public Task<string> PostPictureToStaging(System.IO.Stream imageStream)
        {
            return _facebook.PostPictureToStaging(imageStream);
        }

        public Task<bool> PostOgViaDialog(string ogAction, System.Collections.Generic.Dictionary<string, string> ogStoryParams, string previewProperty)
        {
            return _facebook.PostOgViaDialog(ogAction, ogStoryParams, previewProperty);
        }

        public Task<AppRequestResult> SendAppRequest(string title, string message, System.Collections.Generic.IEnumerable<string> inviteTokens, string data = null)
        {
            return _facebook.SendAppRequest(title, message, inviteTokens, data);
        }

        public Task<AppRequestResult> SendAppRequest(string title, string message, AppRequestFilter filter, string data = null)
        {
            return _facebook.SendAppRequest(title, message, filter, data);
        }

        public Task<bool> HasPermission(string permission)
        {
            return _facebook.HasPermission(permission);
        }

        public Task<string> FetchDeferredAppLinkData()
        {
            return _facebook.FetchDeferredAppLinkData();
        }

        public Task UpdateToken(string accessToken)
        {
            return _facebook.UpdateToken(accessToken);
        }

        public void LogEvent(string name, System.Collections.Generic.IReadOnlyDictionary<string, string> parameters = null)
        {
            _facebook.LogEvent(name, parameters);
        }
        
        public void LogEvent(string name, double valueToSum, System.Collections.Generic.IReadOnlyDictionary<string, string> parameters = null)
        {
            _facebook.LogEvent(name, valueToSum, parameters);
        }
        
        public void Dispose()
        {
            // Unhooking before disposing means later dialog events from the wrapped instance no
            // longer touch the node being disposed.
            _facebook.DialogOpened -= FacebookOnDialogOpenedAsync;
            _facebook.DialogClosed -= FacebookOnDialogClosedAsync;

            _fadeSceneObject.Dispose();
        }

        /// <summary>
        /// The removal is queued on the game thread, and the returned task completes once that
        /// removal has run.
        /// </summary>
        private Task FacebookOnDialogClosedAsync() => 
            _taskFactory.StartNew(() => { _game.RemoveComponent(_fadeSceneObject); });

        /// <summary>
        /// Adds the node on the game thread, then awaits SwitchContext.To with the game's next
        /// frame action pass before completing. An awaiting caller therefore waits beyond the add
        /// itself.
        /// </summary>
        private async Task FacebookOnDialogOpenedAsync()
        {
            await _taskFactory.StartNew(() => _game.AddComponent(_fadeSceneObject));
            await SwitchContext.To(_game.NextFrameActionPass);
        }
        
        /// <summary>
        /// Explicit implementation, reachable only through an IFacebook reference. It forwards
        /// unchanged.
        /// </summary>
        Task<bool> IFacebook.PostToWallViaDialog(string userId, string title, string caption, string description, string imageUrl, string objectUrl, string actionLink)
        {
            return _facebook.PostToWallViaDialog(userId, title, caption, description, imageUrl, objectUrl, actionLink);
        }

        public Task<T> PostActivity<T>(string appId, System.Collections.Generic.Dictionary<string, string> parameters)
        {
            return _facebook.PostActivity<T>(appId, parameters);
        }

        public Task<bool> PostOgViaDialog(string ogAction, string ogUrl, string ogObject)
        {
            return _facebook.PostOgViaDialog(ogAction, ogUrl, ogObject);
        }
    }
}
