/*
 * Session tracking: start for a user id, then log events and screen names.
 */
namespace BB.Features.Analytics.AppSee
{
    public interface IAppSee
    {
        void StartTrackingAndRecording(string userId);

        void LogEvent(AppSeeEvent eventToLog);

        void LogScreen(string screenName);
    }
}
