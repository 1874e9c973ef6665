/*
 * Controls background music by moving the "background_music" control component to its "stop" or
 * "play" state. The object serves as its own IMusicPlayback through BackgroundMusicPlayback, and
 * Pause and Resume are implemented explicitly, so callers reach them only through that interface.
 */
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Core.Views
{
    internal class PvpSoundPlayer : IPvpSoundPlayer, IMusicPlayback
    {
        private readonly IControlComponentHolder _backgroundMusicStates;

        public PvpSoundPlayer(ContainerNode rootNode)
        {
            _backgroundMusicStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("background_music");
        }

        public IMusicPlayback BackgroundMusicPlayback => this;

        void IMusicPlayback.Pause()
        {
            _backgroundMusicStates.ToState("stop");
        }

        void IMusicPlayback.Resume()
        {
            _backgroundMusicStates.ToState("play");
        }
    }
}
