/*
 * Registers music playbacks, or an uncontrolled one with no playback object, and unregisters them
 * by the returned registration.
 */
namespace BB.Features.Infra.Coordinators
{
    public interface IMusicCoordinator
    {
        IMusicPlaybackRegistration RegisterPlayback(IMusicPlayback playback);
        
        IMusicPlaybackRegistration RegisterUncontrolledPlayback();

        void Unregister(IMusicPlaybackRegistration playbackRegistration);
    }
}
