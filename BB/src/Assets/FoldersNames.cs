/*
 * Folder names for logs, cache, images, crash, ANR and error reports, settings, payments and
 * assets, held as compile-time string constants.
 */
namespace BB.Assets
{
    public class FoldersNames
    {
        public const string Logs = "Logs";
        public const string Cache = "Cache";
        public const string Images = "Images";
        public const string CrashReports = "CrashReports";
        public const string AnrReports = "AnrReports";
        public const string Settings = "Settings";
        public const string Payments = "Payments";
        public const string ErrorReports = "ErrorReports";
        public const string Assets = "Assets";
    }
}
