/*
 * Opens one storage directory for each path in Paths at construction. The ANR report directory is
 * opened only when its path is non-empty, so AnrReports stays null otherwise and readers must
 * check it.
 */
using BB.Utils;
using Core.Storage;

namespace BB.Assets
{
    public class Directories
    {
        public readonly IDirectory Game;
        public readonly IDirectory Cache;
        public readonly IDirectory Logs;
        public readonly IDirectory CrashReports;
        public readonly IDirectory AnrReports;
        public readonly IDirectory Assets;

        public Directories(Paths paths, IStorage storage)
        {
            Game = storage.OpenDirectory(paths.Game);
            Cache = storage.OpenDirectory(paths.Cache);
            Logs = storage.OpenDirectory(paths.Logs);
            CrashReports = storage.OpenDirectory(paths.CrashReports);
            Assets = storage.OpenDirectory(paths.Assets);

            if (!paths.AnrReports.IsNullOrEmpty())
                AnrReports = storage.OpenDirectory(paths.AnrReports);
        }
    }
}
