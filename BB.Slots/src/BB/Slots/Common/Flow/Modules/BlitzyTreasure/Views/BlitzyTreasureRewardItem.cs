/*
 * Summary-popup cell that puts a given reward view into its prize_placeholder node and writes the
 * amount as comma-separated text.
 */
using BB.Assets;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Views;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.MonosyneExt;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
    [SlotResource(SlotPackages.Popups, "prize_panel.object")]
    internal class BlitzyTreasureRewardItem : UiControl, IBlitzyTreasureRewardItem
    {
        public BlitzyTreasureRewardItem(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        public void SetReward(IContentView view, long amount)
        {
            var placeholder = Content.FindById<ContainerNode>("prize_placeholder");
            
            placeholder.AddChild(view);
            // Scaling is done after the view is added, with the placeholder as the reference size.
            view.Scale(placeholder, StretchMode.KeepAspectFitOutside);

            NodeUtils.ChangeText(Content, amount.ToCommaSeparatedString());
        }
    }
}
