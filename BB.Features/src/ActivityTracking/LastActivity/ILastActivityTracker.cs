/*
 * Last activity tracking, controlled by paired Start and Stop calls.
 */
namespace BB.Features.ActivityTracking.LastActivity
{
    public interface ILastActivityTracker
    {
        void Start();

        void Stop();
    }
}
