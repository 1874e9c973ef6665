/*
 * View for the custom bet label object in the main slot package, adding nothing to SlotViewBase
 * beyond ICustomBetLabelView.
 */
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Views.Bottom.V1
{
    [SlotResource(SlotPackages.Main, "custom_bet_label.object")]
    public class CustomBetLabelView : SlotViewBase, ICustomBetLabelView
    {
        public CustomBetLabelView(ContainerNode root, IHierarchicContentManager contentManager) : base(root, contentManager)
        {
        }
    }
}
