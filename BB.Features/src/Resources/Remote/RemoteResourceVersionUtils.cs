/*
 * Decides whether a resource version string calls for an update. Versions in the supported
 * timestamp-plus-application-version form are compared part by part; other versions are compared
 * as whole strings.
 */
using System.Text.RegularExpressions;
using BB.Utils;

namespace BB.Features.Resources.Remote
{
    public class RemoteResourceVersionUtils
    {
        private static readonly Regex SupportedFormat = new Regex(@"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}:\d{1,2}.\d{1,2}.\d{1,2}$");
        private static readonly Regex MapTimestamp = new Regex(@"^\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2}");
        private static readonly Regex MapApplicationVersion = new Regex(@"\d{1,2}.\d{1,2}.\d{1,2}$");


        public static bool IsUpdateRequired(string oldVersion, string newVersion)
        {
            // Both versions must be non-empty and match the full format; otherwise the plain
            // inequality below decides.
            if (!newVersion.IsNullOrEmpty() && SupportedFormat.IsMatch(newVersion) && !oldVersion.IsNullOrEmpty() && SupportedFormat.IsMatch(oldVersion))
            {
                string oldApplicationVersion = MapApplicationVersion.Match(oldVersion).Value;
                string newApplicationVersion = MapApplicationVersion.Match(newVersion).Value;

                // True when the application versions differ in either direction, or when they
                // match and the new timestamp sorts later. Fixed-width digits make the ordinal
                // comparison chronological. Example: 1.2.3 against 1.2.4 gives true; equal
                // application versions with an older new timestamp give false.
                return
                    string.Compare(oldApplicationVersion, newApplicationVersion, System.StringComparison.OrdinalIgnoreCase) != 0 ||
                    string.Compare(MapTimestamp.Match(oldVersion).Value, MapTimestamp.Match(newVersion).Value, System.StringComparison.OrdinalIgnoreCase) < 0;
            }

            return oldVersion != newVersion;
        }
    }
}
