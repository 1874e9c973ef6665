/*
 * Animates the tier button during tier-point rewards. Both plays follow one pattern: show the
 * button copy, empty the tier-type state, detach the real button with its position saved, and give
 * it a temporary parent. They then play button states, remove the button and restore the idle
 * look. The collect play uses the fly_tier_target placeholder as that parent. The fly play puts
 * the button on the caller's view at the placeholder's position and runs the caller's fly
 * animation there.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal class ChefTiersButtonAnimationComponent : IChefTiersButtonAnimationComponent
    {
        private readonly ContainerNode _tierButtonPlaceholder;
        private readonly AbstractButtonNode _tierButton;
        private readonly IControlComponentHolder _tierTypeStates;
        private readonly IControlComponentHolder _buttonCopyStates;

        public ChefTiersButtonAnimationComponent(ContainerNode canvas)
        {
            // All nodes are resolved once by id: tier_btn and tier_copy_container under
            // tier_scaling_container, and tier_type and tier_center under the button.
            AbstractNode buttonPlaceholder = canvas.FindByIdAndVerify<AbstractNode>("tier_scaling_container");
            _tierButtonPlaceholder = canvas.FindByIdAndVerify<ContainerNode>("fly_tier_target");
            _tierButton = buttonPlaceholder.FindByIdAndVerify<AbstractButtonNode>("tier_btn");

            _tierTypeStates = _tierButton.FindByIdAndVerify<IControlComponentHolder>("tier_type");
            _buttonCopyStates = buttonPlaceholder.FindByIdAndVerify<IControlComponentHolder>("tier_copy_container");
            FlyTierPointsDestinationNode = _tierButton.FindByIdAndVerify<ContainerNode>("tier_center");
        }

        public ContainerNode FlyTierPointsDestinationNode { get; }

        public async Task PlayCollectTierPointsAsync(bool isLightningModeEnabled)
        {
            HideTiersButton();

            using (_tierButton.RemoveFromParentSavingPosition())
            {
                //wrap button into production container to make correct center scline
                _tierButtonPlaceholder.AddChild(_tierButton);
                _tierButton.TransformModel.Origin = Vector2D.Zero;

                try
                {
                    await AnimateLightSwipeAsync(isLightningModeEnabled);
                }
                finally
                {
                    // The finally takes the button off the placeholder before the using block
                    // disposes the saved-position handle, even if the blink throws.
                    _tierButtonPlaceholder.RemoveChild(_tierButton);
                }
            }

            ShowTiersButton();
        }

        public async Task PlayFlyTierPointsAsync(Func<ContainerNode, Task> flyAnimation, IViewContext viewContext)
        {
            ContainerNode flyCanvas = viewContext.View;

            HideTiersButton();

            using (_tierButton.RemoveFromParentSavingPosition())
            {
                _tierButton.TransformModel.Origin = Vector2D.Zero;
                // With a zero origin, the button is placed at the placeholder's location in the
                // fly canvas.
                _tierButton.TransformModel.Position =
                    _tierButtonPlaceholder.CalculateRelativePosition(flyCanvas);

                flyCanvas.AddChild(_tierButton);

                try
                {
                    // The start blink and the caller's fly animation run together; the end blink
                    // starts only after both finish.
                    await Task.WhenAll(
                        AnimateStartFlyTierPointsAsync(),
                        flyAnimation(flyCanvas));
                    await AnimateEndFlyTierPointsAsync();
                }
                finally
                {
                    flyCanvas.RemoveChild(_tierButton);
                }
            }

            ShowTiersButton();
        }

        /// <summary>
        /// Show and hide mirror each other: hiding shows the copy and empties the tier type, while
        /// showing returns the tier type to idle and hides the copy.
        /// </summary>
        private void ShowTiersButton()
        {
            _tierTypeStates.ToState("idle");
            _buttonCopyStates.ToState("hide");
        }

        private void HideTiersButton()
        {
            _buttonCopyStates.ToState("show");
            _tierTypeStates.ToState("empty");
        }

        private Task AnimateLightSwipeAsync(bool isLightningModeEnabled)
        {
            return _tierButton.ToStateAsync(isLightningModeEnabled ? "blink_quick" : "blink");
        }

        private Task AnimateStartFlyTierPointsAsync()
        {
            return _tierButton.ToStateAsync("blink_complete_start");
        }

        private Task AnimateEndFlyTierPointsAsync()
        {
            return _tierButton.ToStateAsync("blink_complete_end");
        }
    }
}
