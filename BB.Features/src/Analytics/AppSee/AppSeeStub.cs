/*
 * An IAppSee that accepts the settings and every call but does nothing, so all events and screens
 * sent to it are discarded.
 */
namespace BB.Features.Analytics.AppSee
{
    public class AppSeeStub : IAppSee
    {
        public AppSeeStub(AppSeeSettings settings)
        {
        }

        public void StartTrackingAndRecording(string userId)
        {
        }

        public void LogEvent(AppSeeEvent eventToLog)
        {
        }

        public void LogScreen(string screenName)
        {
        }
    }
}
