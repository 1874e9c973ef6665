/*
 * Resolves by name the ids of the title, message, background and app icon views inside the push
 * layout, which the factory passes to RemoteViews setters. A view renamed in the layout yields id
 * 0.
 */
using Android.Content;
using Android.Content.Res;

namespace BB.App.Android.Appboy.Models
{
    public sealed class NotificationViewIds
    {
        public readonly int TitleId;
        public readonly int MessageId;
        public readonly int BackgroundViewId;
        public readonly int ApplicationIconId;

        public NotificationViewIds(Context context)
        {
            Resources res = context.Resources;
            var packageName = context.PackageName;

            TitleId = res.GetIdentifier("title", "id", packageName);
            MessageId = res.GetIdentifier("message", "id", packageName);
            BackgroundViewId = res.GetIdentifier("background", "id", packageName);
            ApplicationIconId = res.GetIdentifier("app_icon", "id", packageName);
        }
    }
}
