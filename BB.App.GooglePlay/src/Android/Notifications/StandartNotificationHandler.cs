/*
 * Builds the notification for a push message or local reminder from string extras in a Bundle.
 * Handle sets the common builder fields (channel, texts, icons, alert behaviour, tap intent).
 * GetNotification then picks one of two layouts: a custom RemoteViews layout when a background
 * image URI is present, otherwise the system big-text or big-picture style. Image fields are URLs
 * downloaded synchronously through NotificationHandlerHelper, with the app icon as fallback where
 * needed.
 */
namespace BB.App.Android.Notifications
{
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Content.PM;
    using global::Android.Graphics;
    using global::Android.OS;
    using global::Android.Widget;
    using AndroidX.Core.App;

    internal static class StandartNotificationHandler
    {
        /// <summary>
        /// Channel id put on every notification built here; this class does not create the channel.
        /// </summary>
        internal static readonly string CHANNEL_ID = "fcm_default_channel";
        private const string LargeIconField = "largeIconUri";
        private const string TitleField = "title";
        private const string MessageField = "message";
        private const string TickerTextField = "tickerText";
        private const string SummaryTextField = "summaryText";
        private const string ImageUriField = "imageUri";
        private const string BackgroundUriField = "backgroundUri";
        private const string LogoField = "logo";
        /// <summary>
        /// Accent colour passed to SetColor in the standard layout only.
        /// </summary>
        private const int TickerTextColor = 0x99CC;
        private const NotificationDefaults NotificationDefaults = global::Android.App.NotificationDefaults.All;

        public static Notification Handle(Context appContext, Bundle notificationExtras, PendingIntent pendingIntent, int smallIconResource)
        {
            // CONFIGURE BUILDER
            var builder = new NotificationCompat.Builder(appContext);

            // Ticker and subtext pass null as the default so they stay unset when missing, while
            // title and message default to an empty string.
            builder.SetChannelId(CHANNEL_ID)
                .SetAutoCancel(true)
                .SetOnlyAlertOnce(true)
                .SetContentTitle(NotificationHandlerHelper.GetStringFromField(notificationExtras, TitleField))
                .SetContentText(NotificationHandlerHelper.GetStringFromField(notificationExtras, MessageField))
                .SetTicker(NotificationHandlerHelper.GetStringFromField(notificationExtras, TickerTextField, null))
                .SetSmallIcon(smallIconResource)
                .SetLargeIcon(NotificationHandlerHelper.GetLargeIcon(appContext, notificationExtras, LargeIconField))
                .SetSubText(NotificationHandlerHelper.GetStringFromField(notificationExtras, SummaryTextField, null))
                .SetDefaults((int)NotificationDefaults)
                .SetVibrate(new long[5] { 1000, 1000, 1000, 1000, 1000 })
                .SetLights(Color.White.ToArgb(), 1000, 1000);

            builder.SetContentIntent(pendingIntent);

            // CONFIGURE NOTIFICATION
            var notification = GetNotification(appContext, notificationExtras, builder);

            // Clears the repeating-alert and ongoing flags after the build, so the notification
            // stays dismissible and alerts only once.
            notification.Flags &= ~NotificationFlags.Insistent;
            notification.Flags &= ~NotificationFlags.OngoingEvent;

            return notification;
        }

        private static bool IsCustomNotification(Bundle notificationExtras)
        {
            // Any non-empty backgroundUri selects the custom layout, even if that image later
            // fails to download.
            var backgroundImageUri = NotificationHandlerHelper.GetStringFromField(notificationExtras, BackgroundUriField);

            return !string.IsNullOrEmpty(backgroundImageUri);
        }

        private static Notification GetNotification(Context appContext, Bundle notificationExtras, NotificationCompat.Builder notificationBuilder)
        {
            if (IsCustomNotification(notificationExtras))
            {
                return CreateCustomNotification(appContext, notificationExtras, notificationBuilder);
            }

            return CreateStandartNotification(appContext, notificationExtras, notificationBuilder);
        }

        private static Notification CreateStandartNotification(Context appContext, Bundle notificationExtras, NotificationCompat.Builder notificationBuilder)
        {
            // A missing or empty title falls back to the app's label; only this path does so, and
            // the custom layout leaves the title empty.
            if (string.IsNullOrEmpty(NotificationHandlerHelper.GetStringFromField(notificationExtras, TitleField)))
            {
                PackageManager packageManager = appContext.PackageManager;
                notificationBuilder.SetContentTitle(appContext.ApplicationInfo.LoadLabel(packageManager));
            }

            // The big-text style shows the tickerText field, not message, as its expanded text.
            notificationBuilder.SetStyle(new NotificationCompat.BigTextStyle().BigText(
                    NotificationHandlerHelper.GetStringFromField(notificationExtras, TickerTextField)))
                .SetColor(TickerTextColor);

            // A downloaded imageUri replaces the big-text style with a big-picture style; the
            // download runs on whatever thread calls the handler.
            var bitmap = NotificationHandlerHelper.GetImageByType(notificationExtras, ImageUriField);

            if (bitmap != null)
            {
                var bigPictureStyle = new NotificationCompat.BigPictureStyle().BigPicture(bitmap)
                    .SetSummaryText(
                        NotificationHandlerHelper.GetStringFromField(notificationExtras, TickerTextField));

                notificationBuilder.SetStyle(bigPictureStyle);
            }

            return notificationBuilder.Build();
        }

        private static Notification CreateCustomNotification(Context appContext, Bundle notificationExtras, NotificationCompat.Builder notificationBuilder)
        {
            // Builds first, then assigns views directly on the Notification, overriding the
            // builder's content layout.
            var notification = notificationBuilder.Build();
            notification.ContentView = GetStandardNotificationView(appContext, notificationExtras);

            var bitmap = NotificationHandlerHelper.GetImageByType(notificationExtras, ImageUriField);

            if(bitmap != null)
            {
                // The expanded view uses imageUri as its background and omits the message text;
                // without that image there is no expanded view.
                notification.BigContentView = GetContentView(appContext, notificationExtras, bitmap, false);
            }

            return notification;
        }

        private static RemoteViews GetStandardNotificationView(Context appContext, Bundle notificationExtras)
        {
            // The collapsed view uses backgroundUri as its background; a failed download just
            // leaves the background unset.
            var bitmap = NotificationHandlerHelper.GetImageByType(notificationExtras, BackgroundUriField);

            return GetContentView(appContext, notificationExtras, bitmap);
        }

        private static RemoteViews GetContentView(Context appContext, Bundle notificationExtras, Bitmap image, bool withDescription = true)
        {
            // Layout and view ids are looked up by name at runtime, so the app must ship a
            // push_notification layout with title, message, background and app_icon views;
            // GetIdentifier returns 0 when a name is missing.
            int pushNotificationLayoutId = appContext.Resources.GetIdentifier("push_notification", "layout", appContext.PackageName);
            var contentView = new RemoteViews(appContext.PackageName, pushNotificationLayoutId);

            int titleId = appContext.Resources.GetIdentifier(TitleField, "id", appContext.PackageName);
            contentView.SetTextViewText(titleId, NotificationHandlerHelper.GetStringFromField(notificationExtras, TitleField));

            if (withDescription)
            {
                int subtextId = appContext.Resources.GetIdentifier(MessageField, "id", appContext.PackageName);
                contentView.SetTextViewText(subtextId, NotificationHandlerHelper.GetStringFromField(notificationExtras, MessageField));
            }

            if (image != null)
            {
                int imageViewId = appContext.Resources.GetIdentifier("background", "id", appContext.PackageName);
                contentView.SetImageViewBitmap(imageViewId, image);
            }

            var iconBitmap = NotificationHandlerHelper.GetImageByType(notificationExtras, LogoField);

            // The logo field overrides the app icon in the layout; without it, the launcher icon
            // resource is decoded.
            if (iconBitmap == null)
            {
                iconBitmap = BitmapFactory.DecodeResource(appContext.Resources, appContext.ApplicationInfo.Icon);
            }

            int appIconId = appContext.Resources.GetIdentifier("app_icon", "id", appContext.PackageName);
            contentView.SetImageViewBitmap(appIconId, iconBitmap);

            return contentView;
        }
    }
}
