/*
 * Builds the Android notification for each incoming Appboy push. CreateNotification first has the
 * library utilities apply the payload's title, text, intents, actions and other options to a
 * builder on the default channel. It then sets the app's own small icon. When the payload carries
 * a standard background image URL, it swaps in custom RemoteViews layouts. The collapsed view
 * shows the downloaded image with the payload's title and message, or the bundled background with
 * default strings if the download fails. An expanded view is added only when a second image URL is
 * present, the first download succeeded and the second one also succeeds.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.App;
using BB.App.Android.Appboy.Models;
using BB.App.Android.Notifications;
using Com.Appboy;
using Com.Appboy.Configuration;
using Com.Appboy.Models.Push;
using Com.Appboy.Push;

namespace BB.App.Android.Appboy
{
    /// <summary>
    /// Extends Java.Lang.Object so the Xamarin binding can hand the instance to the Java side as
    /// the library's factory interface.
    /// </summary>
    public class AppboyNotificationFactory : Java.Lang.Object, IAppboyNotificationFactory
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(AppboyNotificationFactory));

        private const string
            AppboyStandardImageUrlField =
                "ab_sbg"; // Appboy's dashboard has a special image type called 'Standard Background'

        private const
            int ImageDownloadAttemptCount = 3; // how many times to try downloading the image

        /// <summary>
        /// This overload exists only to satisfy the interface: it logs an error and returns null,
        /// so no notification is built through it.
        /// </summary>
        public Notification CreateNotification(AppboyConfigurationProvider configProvider, Context context,
            Bundle notificationExtras, Bundle appboyExtras) // deprecated
        {
            Log.Error("Deprecated CreateNotification method was called");
            return null;
        }

        public Notification CreateNotification(BrazeNotificationPayload notificationPayload) // interface implementation
        {
            Log.Info(
                $"Notification received: {notificationPayload.NotificationExtras}, {notificationPayload.AppboyExtras}");

            // Order matters because builder setters overwrite earlier values: the small icon set
            // here replaces the one set in CreateNotificationBuilder, and CreateCustomNotification
            // later replaces the title and text.
            var notificationBuilder = CreateNotificationBuilder(notificationPayload);
            notificationBuilder.SetSmallIcon(notificationPayload.Context.Resources.GetIdentifier(
                "ic_stat_notification",
                "mipmap",
                notificationPayload.Context.PackageName));

            // The two image URLs default to null, which turns off the custom layout or the big
            // view. The t and a fields default to empty strings and are used only when the content
            // image downloads.
            CreateCustomNotification(
                notificationBuilder,
                notificationPayload.Context,
                NotificationHandlerHelper.GetStringFromField(notificationPayload.AppboyExtras, AppboyStandardImageUrlField, null),
                NotificationHandlerHelper.GetStringFromField(notificationPayload.AppboyExtras, "appboy_image_url", null),
                NotificationHandlerHelper.GetStringFromField(notificationPayload.NotificationExtras, "t", ""),
                NotificationHandlerHelper.GetStringFromField(notificationPayload.NotificationExtras, "a", "")
            );

            Log.Info($"Notification is created");
            return notificationBuilder.Build();
        }

        /// <summary>
        /// Mutates the builder in place. With a null content URL it returns at once, and the
        /// notification stays as the library built it.
        /// </summary>
        private static void CreateCustomNotification(
            NotificationCompat.Builder notificationBuilder,
            Context context,
            string contentImageUri,
            string bigContentImageUri,
            string title,
            string message
        )
        {
            // image notification
            if (contentImageUri == null)
            {
                return;
            }

            var resourceIds = new NotificationResourceIds(context);
            var viewIds = new NotificationViewIds(context);

            // A null bitmap is treated as a failed download and selects the fallback path below.
            var contentImage = NotificationHandlerHelper.GetBitmapFromUriWithRetry(contentImageUri, ImageDownloadAttemptCount);
            var imageDownloaded = contentImage != null;

            // After a download, the payload title and message are shown in black. After a failed
            // download, the app_name and default message strings are shown in white over the
            // bundled background.
            var notificationParameters = imageDownloaded
                ? GetCustomNotificationParameters(context, title, message)
                : GetDefaultNotificationParameters(context, resourceIds);

            if (imageDownloaded)
            {
                Log.Info("Custom notification image downloaded");
            }
            else
            {
                Log.Info("Unable to download custom notification image, loading the default one");
                contentImage = BitmapFactory.DecodeResource(context.Resources, resourceIds.DefaultContentImageId);

                // A value of -1 in the log means the bundled drawable could not be decoded either.
                var byteCountDefaultBitmap = contentImage?.ByteCount ?? -1;
                Log.Info($"Embedded content image size is {byteCountDefaultBitmap}");
            }

            var contentView = CreateContentView(context, resourceIds, viewIds, notificationParameters, contentImage);

            // These replace the title and text the builder got from the payload, so after a failed
            // download the default strings apply here too.
            notificationBuilder.SetContentTitle(notificationParameters.Title)
                .SetContentText(notificationParameters.Message)
                .SetCustomContentView(contentView);

            // Example: if the content image downloads, appboy_image_url is set and its download
            // succeeds, both collapsed and expanded custom views are used. If any one of these
            // three fails, only the collapsed view remains.
            if (bigContentImageUri == null)
            {
                Log.Info("No big image, displaying a normal push");
                return;
            }

            // No big view is added over the fallback background, even if a big image URL was sent.
            if (!imageDownloaded)
            {
                Log.Info("Custom notification image, displaying a normal push");
                return;
            }

            Log.Info("Loading the big image for a rich push");
            var bigContentImage =
                NotificationHandlerHelper.GetBitmapFromUriWithRetry(bigContentImageUri, ImageDownloadAttemptCount);

            var byteCountBigBitmap = bigContentImage?.ByteCount ?? -1;
            Log.Info($"Big content image size is {byteCountBigBitmap}");

            // If the big image download fails, only the collapsed custom view is kept.
            if (bigContentImage == null)
            {
                return;
            }

            var contentViewBig = CreateContentView(context, resourceIds, viewIds, notificationParameters, bigContentImage);
            notificationBuilder.SetCustomBigContentView(contentViewBig);
        }

        /// <summary>
        /// Fills the push_notification layout with the icon, the given image as background, and a
        /// colored title and message. It is called once for the collapsed view and again for the
        /// expanded one with a different image.
        /// </summary>
        private static RemoteViews CreateContentView(
            Context context,
            NotificationResourceIds resourceIds,
            NotificationViewIds viewIds,
            NotificationParameters notificationParameters,
            Bitmap contentImage
        )
        {
            // Set layout resources for the container views
            var notificationView = new RemoteViews(context.PackageName, resourceIds.LayoutId);
            notificationView.SetImageViewBitmap(viewIds.ApplicationIconId, notificationParameters.Icon);
            notificationView.SetImageViewBitmap(viewIds.BackgroundViewId, contentImage);
            notificationView.SetTextViewText(viewIds.TitleId, notificationParameters.Title);
            notificationView.SetTextColor(viewIds.TitleId, notificationParameters.TextColor);

            // Some promotion notifications do not contain body messages
            if (!string.IsNullOrEmpty(notificationParameters.Message))
            {
                // Skipped for an empty message, which leaves the layout's message view as it is.
                notificationView.SetTextViewText(viewIds.MessageId, notificationParameters.Message);
                notificationView.SetTextColor(viewIds.MessageId, notificationParameters.TextColor);
            }

            return notificationView;
        }

        /// <summary>
        /// Both parameter builders decode the drawable named icon from the app package for the
        /// layout's icon view.
        /// </summary>
        private static NotificationParameters GetCustomNotificationParameters(
            Context context,
            string title,
            string message)
        {
            return new NotificationParameters(
                title,
                message,
                BitmapFactory.DecodeResource(
                    context.Resources,
                    context.Resources.GetIdentifier("icon", "drawable", context.PackageName)
                ),
                Color.Black);
        }

        /// <summary>
        /// Gives white text over the bundled background image.
        /// </summary>
        private static NotificationParameters GetDefaultNotificationParameters(
            Context context,
            NotificationResourceIds resourceIds)
        {
            var res = context.Resources;

            return new NotificationParameters(
                res.GetString(resourceIds.DefaultTitleId),
                res.GetString(resourceIds.DefaultMessageId),
                BitmapFactory.DecodeResource(
                    context.Resources,
                    context.Resources.GetIdentifier("icon", "drawable", context.PackageName)
                ),
                Color.White);
        }

        // Have to copy these private static methods from Appboy's code.
        private static NotificationCompat.Builder CreateNotificationBuilder(BrazeNotificationPayload notificationPayload)
        {
            var context = notificationPayload.Context;
            var notificationExtras = notificationPayload.NotificationExtras;

            // Below Android 8.0 the channel is null, so the builder gets a null channel id.
            var channel = AppboyNotificationChannelProvider.GetDefaultChannel(context);

            // Auto-cancel removes the notification when the user taps it.
            var notificationBuilder = new NotificationCompat.Builder(context, channel?.Id)
                .SetAutoCancel(true);

            AppboyNotificationUtils.SetTitleIfPresent(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetContentIfPresent(notificationBuilder, notificationPayload);

            AppboyNotificationStyleFactory.SetStyleIfSupported(notificationBuilder, notificationPayload);

            AppboyNotificationUtils.SetTickerIfPresent(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetSetShowWhen(notificationBuilder, notificationPayload);

            AppboyNotificationUtils.SetContentIntentIfPresent(context, notificationBuilder, notificationExtras);
            AppboyNotificationUtils.SetDeleteIntent(context, notificationBuilder, notificationExtras);

            AppboyNotificationUtils.SetSmallIcon(notificationPayload.AppboyConfigurationProvider, notificationBuilder);
            AppboyNotificationUtils.SetLargeIconIfPresentAndSupported(notificationBuilder, notificationPayload);

            AppboyNotificationUtils.SetSoundIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetSummaryTextIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetPriorityIfPresentAndSupported(notificationBuilder, notificationExtras);

            AppboyNotificationActionUtils.AddNotificationActions(context, notificationBuilder, notificationExtras);
            AppboyNotificationUtils.SetAccentColorIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetCategoryIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetVisibilityIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetPublicVersionIfPresentAndSupported(notificationBuilder, notificationPayload);
            AppboyNotificationUtils.SetNotificationBadgeNumberIfPresent(notificationBuilder, notificationPayload);

            // CreateNotification adjusts the returned builder further before calling Build.
            return notificationBuilder;
        }
    }
}
