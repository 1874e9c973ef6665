/*
 * Plays the header's progress sound by switching a state holder to its "on" state; the holder is
 * looked up once by id in the root node when the component is built.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Headers.Common
{
    internal class ChefHeaderSoundsComponent : IChefHeaderSoundsComponent
    {
        private readonly IControlComponentHolder _progressSoundStates;

        public ChefHeaderSoundsComponent(ContainerNode rootNode)
        {
            // The id is looked up only here, so the node must already be in the tree when the
            // component is constructed.
            _progressSoundStates = rootNode.FindById<IControlComponentHolder>("you_win_amount_pop_up_states");
        }

        public void PlayProgressSound()
        {
            _progressSoundStates.ToState("on");
        }
    }
}
