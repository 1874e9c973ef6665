/*
 * Extends the confirmation tooltip with a modification counter. Both counter nodes are looked up
 * by id in the tooltip container at construction, and SetModificationsCount switches the counter's
 * state and writes the number.
 */
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Views
{
    internal class EditProfileConfirmationTooltipComponent : ConfirmationTooltipComponent, IEditProfileConfirmationTooltipComponent
    {
        private readonly IControlComponentHolder _modificationsCount;
        private readonly AbstractTextRendererNode _modificationsCountText;

        public EditProfileConfirmationTooltipComponent(
            InputManager inputManager, 
            ControlNode tooltipContainerNode, 
            AbstractButtonNode button) : base(inputManager, tooltipContainerNode, button)
        {
            _modificationsCountText = tooltipContainerNode.FindByIdAndVerify<AbstractTextRendererNode>("change_count");
            _modificationsCount = tooltipContainerNode.FindByIdAndVerify<IControlComponentHolder>("modification_count");
        }

        public void SetModificationsCount(int count)
        {
            // Only exactly 1 selects the singular state; 0, 2 or any other count selects many.
            _modificationsCount.ToState(count == 1 ? "one" : "many");
            _modificationsCountText.SetText(count.ToString());
        }
    }
}
