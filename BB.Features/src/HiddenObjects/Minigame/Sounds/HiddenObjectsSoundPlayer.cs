/*
 * Maps the music-playback interface onto a scene node with id "music", switching it to the "play"
 * state on Resume and to "stop" on Pause.
 */
using BB.Features.Infra.Coordinators;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Minigame.Sounds
{
    internal class HiddenObjectsSoundPlayer :
        IMusicPlayback
    {
        private readonly IControlComponentHolder _backgroundSoundStates;

        public HiddenObjectsSoundPlayer(AbstractNode rootNode)
        {
            // The node is looked up once, at construction, and the same holder is reused by both
            // methods.
            _backgroundSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("music");
        }

        public void Resume()
        {
            _backgroundSoundStates.ToState("play");
        }

        public void Pause()
        {
            _backgroundSoundStates.ToState("stop");
        }
    }
}
