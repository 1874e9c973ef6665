// Stand-in for AndroidX.Core.App of Xamarin.Android: NotificationCompat builds Android.App.Notification objects; NotificationManagerCompat answers for this host.
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        private NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        /// <summary>Nothing on this host blocks the application's notifications.</summary>
        public bool AreNotificationsEnabled() => true;
    }

    public static class NotificationCompat
    {
        public abstract class Style : Java.Lang.Object
        {
        }

        public class BigTextStyle : Style
        {
            public string Text { get; private set; }

            public BigTextStyle BigText(string text)
            {
                Text = text;
                return this;
            }
        }

        public class BigPictureStyle : Style
        {
            public Bitmap Picture { get; private set; }
            public string SummaryText { get; private set; }

            public BigPictureStyle BigPicture(Bitmap bitmap)
            {
                Picture = bitmap;
                return this;
            }

            public BigPictureStyle SetSummaryText(string text)
            {
                SummaryText = text;
                return this;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private bool _autoCancel;
            private RemoteViews _contentView;
            private RemoteViews _bigContentView;

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                ChannelId = channelId;
            }

            public string ChannelId { get; private set; }
            public string ContentTitle { get; private set; }
            public string ContentText { get; private set; }
            public Style NotificationStyle { get; private set; }

            public Builder SetChannelId(string channelId) { ChannelId = channelId; return this; }
            public Builder SetAutoCancel(bool autoCancel) { _autoCancel = autoCancel; return this; }
            /// <summary>
            /// These setters ignore their argument and leave the built notification unchanged,
            /// where Android stores each value.
            /// </summary>
            public Builder SetOnlyAlertOnce(bool onlyAlertOnce) => this;
            public Builder SetContentTitle(string title) { ContentTitle = title; return this; }
            public Builder SetContentText(string text) { ContentText = text; return this; }
            public Builder SetTicker(string tickerText) => this;
            public Builder SetSubText(string text) => this;
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetDefaults(int defaults) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetLights(int argb, int onMs, int offMs) => this;
            public Builder SetColor(int argb) => this;
            public Builder SetContentIntent(PendingIntent intent) => this;
            public Builder SetStyle(Style style) { NotificationStyle = style; return this; }
            public Builder SetCustomContentView(RemoteViews contentView) { _contentView = contentView; return this; }
            public Builder SetCustomBigContentView(RemoteViews contentView) { _bigContentView = contentView; return this; }

            /// <summary>
            /// Only auto-cancel, the custom views, title and text reach the notification; the style
            /// and channel stay on the builder.
            /// </summary>
            public Notification Build()
            {
                var notification = new Notification
                {
                    Flags = _autoCancel ? NotificationFlags.AutoCancel : 0,
                    ContentView = _contentView,
                    BigContentView = _bigContentView
                };
                notification.Extras.PutString(Notification.ExtraTitle, ContentTitle);
                notification.Extras.PutString(Notification.ExtraText, ContentText);
                return notification;
            }
        }
    }
}
