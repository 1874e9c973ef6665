/*
 * Opens Android system settings screens: either the app's own details page, or the system update
 * page, falling back to the general settings page when no activity resolves the update intent.
 */
using Android.App;
using Android.Content;
using Android.Net;
using BB.Environment;
using BB.Utils;

namespace BB.XA
{
    public class AndroidSystemSettings : ISystemSettings
    {
        private readonly Context _context;

        public AndroidSystemSettings(Context context)
        {
            _context = context;
        }

        public void OpenApplicationSettings()
        {
            // The package URI is built from Application.Context, not from _context. Unlike
            // OpenUpdateSettings, no NewTask flag is added here.
            var intent = new Intent("android.settings.APPLICATION_DETAILS_SETTINGS", Uri.Parse("package:" + Application.Context.PackageName));
            _context.StartActivity(intent);
        }

        public void OpenUpdateSettings()
        {
            var intent = new Intent("android.settings.SYSTEM_UPDATE_SETTINGS");

            // Build LTE devices do not have an update settings items in Android.
            if (UpdateSettingsDisabled(_context, intent))
            {
                intent = new Intent("android.settings.SETTINGS");
            };

            // NewTask is needed to start an activity from a context that is not an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            _context.StartActivity(intent);
        }

        private static bool UpdateSettingsDisabled(Context context, Intent intent)
        {
            // MatchDefaultOnly counts only activities that accept the default category, as
            // StartActivity requires. A null or empty result means the update screen is
            // unavailable.
            return context.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly).IsNullOrEmpty();
        }
    }
}
