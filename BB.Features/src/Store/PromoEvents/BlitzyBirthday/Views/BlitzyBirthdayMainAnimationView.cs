/*
 * UI control for the main Blitzy Birthday animation. It exposes the "effects_ph" container, where
 * the effect layer is attached, and plays the animation by switching the "animation_states" holder
 * to its "play" state.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Store.PromoEvents.BlitzyBirthday.Views
{
    public class BlitzyBirthdayMainAnimationView : UiControl, IBlitzyBirthdayMainAnimationView
    {
        private readonly IControlComponentHolder _animationStates;
        
        public BlitzyBirthdayMainAnimationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both nodes are looked up once in the constructor, so a scene without these ids fails
            // here rather than at play time.
            Container = rootNode.FindByIdAndVerify<ContainerNode>("effects_ph");
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_states");
        }

        public ContainerNode Container { get; }
        
        /// <summary>
        /// The returned task is the one from the state switch, so awaiting it follows the "play"
        /// state transition.
        /// </summary>
        public Task PlayAnimationAsync() => _animationStates.ToStateAsync("play");
    }
}
