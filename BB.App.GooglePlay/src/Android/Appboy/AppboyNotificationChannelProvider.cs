/*
 * Returns the notification channel that Appboy pushes post to. It creates the channel and
 * registers it with the system NotificationManager on first use, and reuses the stored one after
 * that.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;

namespace BB.App.Android.Appboy
{
    public static class AppboyNotificationChannelProvider
    {
        private const string DefaultChannelId = "bingo_appboy_notification_channel";

        public static NotificationChannel GetDefaultChannel(Context context)
        {
            // Channels exist only from Android 8.0 (API 26), so below that null is returned and
            // callers use a null channel id.
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                return null;
            }

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // An existing channel comes back unchanged, so edits to the settings below only reach
            // devices where it hasn't been created yet.
            var channel = notificationManager.GetNotificationChannel(DefaultChannelId);
            if (channel == null)
            {
                channel = new NotificationChannel(
                    DefaultChannelId,
                    "Default BingoBlitz Appboy",
                    NotificationImportance.Default
                )
                {
                    Description = "Default notification channel used for Appboy push notifications",
                    LightColor = Color.White
                };

                channel.EnableLights(true);
                channel.EnableVibration(true);
                // The pattern means wait 1000 ms, then vibrate for 1000 ms.
                channel.SetVibrationPattern(new long[] { 1000, 1000 });

                // Registering a notification channel
                notificationManager!.CreateNotificationChannel(channel);
            }

            return channel;
        }
    }
}
