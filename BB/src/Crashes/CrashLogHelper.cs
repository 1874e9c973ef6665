/*
 * Holds the crash log's file name as one shared constant.
 */
namespace BB.Crashes
{
    public static class CrashLogHelper
    {
        public const string CrashLogFileName = "crashlog.log";
    }
}
