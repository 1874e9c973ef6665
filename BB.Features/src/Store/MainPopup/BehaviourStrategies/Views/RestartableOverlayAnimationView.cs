/*
 * View for an overlay whose animation can be restarted. It drives the "animation_states" holder,
 * which must exist in the scene, into its "play" or "stop" state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.MainPopup.BehaviourStrategies.Views
{
    public class RestartableOverlayAnimationView : UiControl, IRestartableOverlayAnimationView
    {
        private readonly IControlComponentHolder _animationStates;

        public RestartableOverlayAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_states");
        }

        public void Play()
        {
            _animationStates.ToState("play");
        }

        public void Stop()
        {
            _animationStates.ToState("stop");
        }
    }
}
