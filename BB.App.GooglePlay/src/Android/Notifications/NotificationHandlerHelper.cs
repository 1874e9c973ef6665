/*
 * Reads string fields from notification extras and loads bitmaps for notifications. String reads
 * fall back to a default when the bundle, key or value is missing; image loads download from an
 * absolute URL and return null on failure, either after one logged attempt or after a given number
 * of tries. GetLargeIcon falls back to the application icon.
 */
namespace BB.App.Android.Notifications
{
    using System;
    using global::Android.Content;
    using global::Android.Graphics;
    using global::Android.OS;
    using Java.Net;
    using XLog;

    internal static class NotificationHandlerHelper
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(NotificationHandlerHelper));

        /// <summary>
        /// An empty stored string is returned as is; only a null bundle, an absent key or a null
        /// value yields defaultValue.
        /// </summary>
        public static string GetStringFromField(Bundle notificationExtras, string fieldName, string defaultValue = "")
        {
            return notificationExtras != null && notificationExtras.ContainsKey(fieldName) ? notificationExtras.GetString(fieldName) ?? defaultValue : defaultValue;
        }

        public static Bitmap GetImageByType(Bundle bundle, string fieldName)
        {
            // Reads the bundle directly, unlike GetStringFromField, so the bundle must not be
            // null; a missing or empty value returns null without a download.
            var imageUri = bundle.GetString(fieldName);

            if (!string.IsNullOrEmpty(imageUri))
            {
                return GetBitmapFromUri(imageUri);
            }

            return null;
        }

        public static Bitmap GetBitmapFromUri(string uriString)
        {
            try
            {
                return GetBitmapFromUriInternal(uriString);
            }
            catch (Exception e)
            {
                Log.Error($"An error occurred downloading image by url: {uriString}", e);
            }

            return null;
        }

        /// <summary>
        /// Gets Image from url with retries 
        /// </summary>
        /// <param name="uriString">Target url</param>
        /// <param name="attemptCount">Attempts count</param>
        public static Bitmap GetBitmapFromUriWithRetry(string uriString, int attemptCount)
        {
            Exception ex = null;
            int i;

            // Example: attemptCount 3 with every try throwing logs three warnings, then one error
            // with the last exception; 0 skips straight to the error with a null exception. A
            // non-absolute URL returns null at once, without retrying.
            for (i = 0; i < attemptCount; i++)
            {
                try
                {
                    return GetBitmapFromUriInternal(uriString);
                }
                catch (Exception exception)
                {
                    ex = exception;
                    Log.Warn($"An error occurred downloading image by url: {uriString}", exception);
                }
            }

            Log.Error($"Image download did not succeed from URL '{uriString}' in '{attemptCount}' attempts", ex);

            return null;
        }

        public static Bitmap GetLargeIcon(Context appContext, Bundle notificationExtras, string largeIcon)
        {
            var largeIconUri = GetStringFromField(notificationExtras, largeIcon);
            // The default here is an empty string, not null, so a missing field still passes this
            // check; the empty value then fails the URL check and the app icon is used.
            if (largeIconUri != null)
            {
                var largeIconBitmap = GetBitmapFromUri(largeIconUri);
                if (largeIconBitmap != default)
                {
                    return largeIconBitmap;
                }
            }

            return BitmapFactory.DecodeResource(appContext.Resources, appContext.ApplicationInfo.Icon);
        }

        private static Bitmap GetBitmapFromUriInternal(string uriString)
        {
            if (Uri.TryCreate(uriString, UriKind.Absolute, out _))
            {
                using var url = new URL(uriString);
                using var connection = url.OpenConnection();
                using var input = connection.InputStream;
                var bitmap = BitmapFactory.DecodeStream(input);

                return bitmap;
            }

            return default;
        }
    }
}
