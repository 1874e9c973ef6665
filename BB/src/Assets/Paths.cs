/*
 * Holds the directory path strings that Directories opens; AnrReports may be empty.
 */
namespace BB.Assets
{
    public class Paths
    {
        public string Game;
        public string Logs;
        public string Cache;
        public string CrashReports;
        public string Assets;
        public string AnrReports;
    }
}
