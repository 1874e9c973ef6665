namespace BB.App.Android.Notifications
{
    using global::Android.Content;
    using global::Android.OS;
    using Core.App;
    using Firebase.Messaging;

    public sealed class RegulatorFirebaseMessageHandler<TActivity> : IFirebaseMessageHandler
        where TActivity : IActivity
    {
        private const string SourceKey = "source";
        private const string RegulatorValue = "regulator";
        
        private readonly int _smallIconResource;

        public RegulatorFirebaseMessageHandler(int smallIconResource)
        {
            _smallIconResource = smallIconResource;
        }

        /// <summary>
        /// Shows a notification only for messages whose "source" is "regulator". The remaining data
        /// pairs become the notification extras.
        /// </summary>
        public bool Handle(Context context, RemoteMessage message)
        {
            var messageData = message.Data;
            var isHandled = false;
            var bundle = new Bundle();

            // We consume all known parameters from the data of the message.
            foreach (var (key, value) in messageData)
            {
                switch (key)
                {
                    // A "source" key with any other value falls to default and is forwarded like
                    // any other field.
                    case SourceKey when value == RegulatorValue:
                        // We consume this parameter. We're using it to filter out our notifications.
                        isHandled = true;
                        break;
                    default:
                        // We forward all unknown parameters to our notification handler.
                        bundle.PutString(key, value);
                        break;
                }
            }

            if (isHandled)
            {
                NotificationHandlerManager.ShowNotification<TActivity>(context, bundle, _smallIconResource, StandartNotificationHandler.Handle);
            }

            // Returning false lets the composite service offer the message to the next handler.
            return isHandled;
        }
    }
}
