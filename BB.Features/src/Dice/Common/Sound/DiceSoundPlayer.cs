/*
 * Drives dice-minigame sound by switching states on two nodes found by id under the given root.
 * background_music is set to stop or play for Pause and Resume, and bar_increase is set to play
 * for the points-meter sound. Both lookups happen once, in the constructor.
 */
using BB.Features.Infra.Coordinators;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using BB.MonosyneExt.Utils;

namespace BB.Features.Dice.Common.Sound
{
    internal class DiceSoundPlayer : IDiceSoundPlayer, IMusicPlayback
    {
        private readonly IControlComponentHolder _backgroundSoundStates;
        private readonly IControlComponentHolder _pointsMeterSoundStates;

        public DiceSoundPlayer(ContainerNode rootNode)
        {
            _backgroundSoundStates = rootNode.FindById<IControlComponentHolder>("background_music");
            _pointsMeterSoundStates = rootNode.FindById<IControlComponentHolder>("bar_increase");
        }

        public void Pause()
        {
            _backgroundSoundStates.ToState("stop");
        }

        public void Resume()
        {
            _backgroundSoundStates.ToState("play");
        }

        public void PlayPointMeterIncreaseSound()
        {
            _pointsMeterSoundStates.ToState("play");
        }
    }
}
