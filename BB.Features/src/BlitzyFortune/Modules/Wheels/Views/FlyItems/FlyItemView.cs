/*
 * Views a reward item that flies across the screen. A reward icon is placed in a placeholder, and
 * an animation state holder plays show, hide, or a hide with particles, each returned as an action
 * for the caller to sequence. A second holder switches the icon to a small size.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Views.FlyItems
{
    internal class FlyItemView : ContentView, IFlyItemView
    {
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _rewardIconSizeStates;
        private readonly ContainerNode _rewardIconPlaceholder;

        public FlyItemView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _animationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("anim_states");
            _rewardIconSizeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_icon_size_states");
            _rewardIconPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_icon_ph");
        }

        public AbstractAction GetHideWithSparklesAction()
        {
            return _animationStates.GetActionToChangeStateAndWait("hide_with_particles");
        }
        
        public AbstractAction GetShowAction()
        {
            return _animationStates.GetActionToChangeStateAndWait("show");
        }

        public AbstractAction GetHideAction()
        {
            return _animationStates.GetActionToChangeStateAndWait("hide");
        }

        /// <summary>
        /// Jumps to the "static" state without animation, for an item that should appear already
        /// shown.
        /// </summary>
        public void SetShownState()
        {
            _animationStates.ToState("static");
        }
        
        public void SetRewardIcon(IContentView rewardIcon)
        {
            // The icon is scaled into the placeholder with StretchMode.SameAspectAndFill, keeping
            // its aspect ratio.
            _rewardIconPlaceholder.AddWithScaling(rewardIcon, StretchMode.SameAspectAndFill);
        }

        public void SetSmallSize()
        {
            _rewardIconSizeStates.ToState("small");
        }        
    }
}
