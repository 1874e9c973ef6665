/*
 * Music that IMusicCoordinator can register, pause and resume.
 */
namespace BB.Features.Infra.Coordinators
{
    public interface IMusicPlayback
    {
        void Pause();

        void Resume();
    }
}
