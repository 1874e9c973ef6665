/*
 * Shows fog at the left or right edge of the map plus a loading animation while islands are still
 * downloading. Each part is its own state machine, changed only from a given state, so repeated
 * Appear or Disappear calls during scrolling start each animation at most once. Appear moves the
 * side fog and the loading animation from empty to appear. Disappear moves the side fog from shown
 * and the loading animation from loading_anim to disappear.
 */
using System;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.View
{
    public class LoadingFogView : UiControl, ILoadingFogView
    {
        private readonly IControlComponentHolder _leftControl;
        private readonly IControlComponentHolder _rightControl;
        private readonly IControlComponentHolder _loadingControl;

        public LoadingFogView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _leftControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("left_side_fog_stm");
            _rightControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("right_side_fog_stm");
            _loadingControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("loading_anim_stm");
        }

        /// <summary>
        /// An unknown direction throws before the loading animation is touched.
        /// </summary>
        public void Appear(AnimationDirection direction)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    Appear(_leftControl);
                    break;
                case AnimationDirection.Right:
                    Appear(_rightControl);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            AppearLoading();
        }

        /// <summary>
        /// Hides the loading animation as well, whichever side is hidden.
        /// </summary>
        public void Disappear(AnimationDirection direction)
        {
            switch (direction)
            {
                case AnimationDirection.Left:
                    Disappear(_leftControl);
                    break;
                case AnimationDirection.Right:
                    Disappear(_rightControl);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            DisappearLoading();
        }

        /// <summary>
        /// Does nothing unless the control is in the from state, so a call during another
        /// transition is ignored.
        /// </summary>
        private static void ToStateFromState(IControlComponentHolder control, string from, string to)
        {
            if (control.InState(from))
            {
                control.ToState(to);
            }
        }

        private static void Appear(IControlComponentHolder control)
        {
            ToStateFromState(control, "empty", "appear");
        }

        private static void Disappear(IControlComponentHolder control)
        {
            ToStateFromState(control, "shown", "disappear");
        }

        private void AppearLoading()
        {
            ToStateFromState(_loadingControl, "empty", "appear");
        }

        private void DisappearLoading()
        {
            ToStateFromState(_loadingControl, "loading_anim", "disappear");
        }
    }
}
