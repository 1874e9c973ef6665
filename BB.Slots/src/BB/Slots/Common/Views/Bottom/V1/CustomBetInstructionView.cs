/*
 * View for the custom bet instruction object in the main slot package; it adds nothing to
 * SlotViewBase beyond ICustomBetInstructionView.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Bottom.V1
{
    [SlotResource(SlotPackages.Main, "custom_bet_instruction.object")]
    public class CustomBetInstructionView : SlotViewBase, ICustomBetInstructionView
    {
        public CustomBetInstructionView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }
    }
}
