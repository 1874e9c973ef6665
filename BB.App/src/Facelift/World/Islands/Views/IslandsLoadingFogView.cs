/*
 * Shows and hides a loading fog built from three state-driven controls looked up once in the
 * constructor: a left fog, a right fog and a shared loading animation. Appear and Disappear pick
 * one side from the direction and then drive the loading animation too. Showing always sends a
 * control to "appear", while hiding sends "disappear" only to controls not in "empty".
 */
using System;
using BB.Assets;
using BB.Features.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.App.Facelift.World.Islands.Views
{
    public class IslandsLoadingFogView : ContentView, IIslandsLoadingFogView
    {
        private readonly IControlComponentHolder _leftControl;
        private readonly IControlComponentHolder _rightControl;
        private readonly IControlComponentHolder _loadingControl;

        
        public IslandsLoadingFogView(ContainerNode rootNode, IHierarchicContentManager contentManager) 
            : base(rootNode, contentManager)
        {
            _leftControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("left_side_fog_stm");
            _rightControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("right_side_fog_stm");
            _loadingControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("loading_anim_stm");
        }
        

        /// <summary>
        /// One side fog plus the shared loading animation; an unsupported direction throws before
        /// anything appears.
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
            
            // The loading animation appears with either side.
            Appear(_loadingControl);
        }


        /// <summary>
        /// Mirrors Appear: an unsupported direction throws before either side or the loading
        /// animation is touched.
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
            
            // Hiding one side also hides the loading animation, even when the other side's fog is
            // still showing.
            Disappear(_loadingControl);
        }


        /// <summary>
        /// Unlike Disappear, there is no state check, so "appear" is requested whatever state the
        /// control is in.
        /// </summary>
        private static void Appear(IControlComponentHolder control) 
            => control.ToState("appear");


        private static void Disappear(IControlComponentHolder control)
        {
            // Only controls that are showing get "disappear", so calling this on hidden fog does
            // not play the animation.
            if (!control.InState("empty"))
            {
                control.ToState("disappear");
            }
        }
    }
}
