/*
 * Content view with music playback that adds both immediate and faded start and stop calls.
 */
using BB.Assets;
using BB.Features.Infra.Coordinators;

namespace BB.Features.LobbySounds.Views
{
    public interface ILobbySoundsView : IContentView, IMusicPlayback
    {
        void Start();
        void Stop();
        void FadeStart();
        void FadeStop();
    }
}
