/*
 * Supplies a crash handler with a description, the last user id and the stored reporting settings.
 */
namespace BB.Crashes
{
    public interface ICrashHandlerUtils
    {
        string GetDescription();

        string GetLastUserId();

        IStoredCrashReportingSettings GetCrashReportingSettings();
    }
}
