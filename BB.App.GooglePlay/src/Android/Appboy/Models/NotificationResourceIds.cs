/*
 * Looks up, by name in the app's own package, the ids of the custom push layout, the fallback
 * background drawable and the fallback title and message strings. GetIdentifier returns 0 for a
 * name it can't find.
 */
using Android.Content;
using static Android.Content.Res.Resources;
using static Android.Resource.Drawable;

namespace BB.App.Android.Appboy.Models
{
    public sealed class NotificationResourceIds
    {
        public readonly int LayoutId;
        public readonly int ApplicationIconId;
        public readonly int DefaultContentImageId;
        public readonly int DefaultTitleId;
        public readonly int DefaultMessageId;

        public NotificationResourceIds(Context context)
        {
            var resources = context.Resources;
            var packageName = context.PackageName;

            LayoutId = resources.GetIdentifier("push_notification", "layout", packageName);
            // Read from the application info rather than looked up by name.
            ApplicationIconId = context.ApplicationInfo.Icon;
            DefaultContentImageId = resources.GetIdentifier("notification_background", "drawable", packageName);
            DefaultTitleId = resources.GetIdentifier("app_name", "string", packageName);
            DefaultMessageId = resources.GetIdentifier("default_notification_message", "string", packageName);
        }
    }
}
