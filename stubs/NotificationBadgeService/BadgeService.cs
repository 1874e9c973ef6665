// Stand-in for the NotificationBadgeService library (launcher icon badge counts): this host has no launcher, so no badge can be set.
using Android.Content;

namespace NotificationBadgeService
{
    public static class BadgeService
    {
        /// <summary>Returns whether the launcher took the count; there is no launcher here.</summary>
        public static bool ApplyCount(Context context, int badgeCount) => false;
    }
}
