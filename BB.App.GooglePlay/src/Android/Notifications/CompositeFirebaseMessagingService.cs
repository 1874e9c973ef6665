/*
 * Base Firebase messaging service that fans events out to injected handler arrays: each message
 * goes to the message handlers, each new token to every token handler in order. When some handler
 * takes a message, the app badge count is applied through BadgeService.
 */
namespace BB.App.Android.Notifications
{
    using System.Linq;
    using global::Android.Content;
    using Firebase.Messaging;
    using NotificationBadgeService;

    public abstract class CompositeFirebaseMessagingService : FirebaseMessagingService
    {
        private readonly IFirebaseMessageHandler[] _messageHandlers;
        private readonly IFirebaseNewTokenHandler[] _newTokenHandlers;

        protected CompositeFirebaseMessagingService(IFirebaseMessageHandler[] messageHandlers, IFirebaseNewTokenHandler[] newTokenHandlers)
        {
            _messageHandlers = messageHandlers;
            _newTokenHandlers = newTokenHandlers;
        }
        
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // Any stops at the first handler returning true, so later handlers never see a message
            // already claimed; array order sets priority.
            var wasHandled = _messageHandlers.Any(handler => handler.Handle(this, message));
            
            if (wasHandled)
            {
                BadgeService.ApplyCount(this, 1);
            }
        }
        
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
        
            foreach (var handler in _newTokenHandlers)
            {
                handler.Handle(this, token);
            }
        }
    }
}
