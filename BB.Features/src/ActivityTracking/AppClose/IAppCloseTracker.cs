/*
 * App close tracking, controlled by a pair of Start and Stop calls.
 */
namespace BB.Features.ActivityTracking.AppClose
{
    public interface IAppCloseTracker
    {
        void Start();

        void Stop();
    }
}
