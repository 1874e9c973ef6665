/*
 * Drives pick-pack sounds by switching state-holder nodes found under the root node, and lets
 * background music be paused and resumed through IMusicPlayback.
 */
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.Features.Infra.Coordinators;

namespace BB.Features.PickPack
{
    internal class PickPackSoundPlayer : IPickPackSoundPlayer, IMusicPlayback
    {
        private readonly IControlComponentHolder _backgroundSoundStates;
        private readonly IControlComponentHolder _duplicateBarSoundStates;
        private readonly IControlComponentHolder _fastForwardSoundStates;

        /// <summary>
        /// All three holders are looked up once by id here, and the methods below only send them
        /// state names, so they rely on these lookups having found the nodes.
        /// </summary>
        public PickPackSoundPlayer(AbstractNode rootNode)
        {
            _backgroundSoundStates = rootNode.FindById<IControlComponentHolder>("background_music");
            _duplicateBarSoundStates = rootNode.FindById<IControlComponentHolder>("bar_increase");
            _fastForwardSoundStates = rootNode.FindById<IControlComponentHolder>("speed_up");
        }

        /// <summary>
        /// Pause sends background music to stop and Resume sends it to play. Neither touches the
        /// bar-increase or speed-up sounds.
        /// </summary>
        public void Pause()
        {
            _backgroundSoundStates.ToState("stop");
        }

        public void Resume()
        {
            _backgroundSoundStates.ToState("play");
        }

        public void PlayBarIncreaseSound()
        {
            _duplicateBarSoundStates.ToState("play");
        }

        public void PlayFastForwardSound()
        {
            _fastForwardSoundStates.ToState("play");
        }
    }
}
