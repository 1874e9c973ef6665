/*
 * Adapts the scene's "music" state holder to background music playback: Resume switches it to
 * "play", and Pause switches it to "stop".
 */
namespace BB.Features.PickCrab.Game.Resources.Sounds
{
    using Infra.Coordinators;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using MonosyneExt;
    using MonosyneExt.Utils;
    using Utils;

    class PickCrabSoundPlayer : IPickCrabSoundPlayer
    {
        private readonly IControlComponentHolder _backgroundSoundStates;

        public PickCrabSoundPlayer(ContainerNode rootNode)
        {
            _backgroundSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("music");
        }

        /// <summary>
        /// Explicit interface implementations, so Resume and Pause can be called only through an
        /// IMusicPlayback reference.
        /// </summary>
        void IMusicPlayback.Resume()
        {
            _backgroundSoundStates.ToState("play");
        }

        void IMusicPlayback.Pause()
        {
            _backgroundSoundStates.ToState("stop");
        }
    }
}
