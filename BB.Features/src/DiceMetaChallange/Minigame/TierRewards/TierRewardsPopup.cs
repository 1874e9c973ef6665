/*
 * Popup that shows tier reward plates and tooltips, found in the root node by indexed ids. The
 * root is wrapped so its state follows the aspect ratio, using the map popup and map screen nodes.
 * UpdateTierPlateState sets a plate's label and switches its state relative to the current tier.
 * The close button closes the popup with no result.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.DiceMetaChallange.Minigame.TierRewards
{
    internal class TierRewardsPopup : Popup<Unit>, ITierRewardsPopup
    {
        public IReadOnlyList<ControlNode> ItemPlates { get; }
        public IReadOnlyList<TierTooltipView> Tooltips { get; }

        public TierRewardsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(WrapRootNode(rootNode), contentManager)
        {
            // Plates are searched from index 1, so ItemPlates[0] is item_plate_1. Tooltips use the
            // method's default start index and get tier numbers from 1 in list order.
            ItemPlates = rootNode.FindByIndexFormat<ControlNode>("item_plate_{0}", 1).ToArray();
            Tooltips = rootNode.FindByIndexFormat<ControlNode>("tooltip_{0}")
                .Select((n, i) => new TierTooltipView(i + 1, n))
                .ToArray();

            rootNode.FindById<ButtonNode>("close_btn").Clicked += ClosePopup;
        }

        public void UpdateTierPlateState(int tier, int currentTier)
        {
            // Tiers are 1-based, so tier 3 reads ItemPlates[2]. Tier 0, or a tier beyond the plate
            // count, throws.
            var itemPlate = ItemPlates[tier - 1];

            itemPlate.FindById<AbstractTextRendererNode>("item_txt").SetText($"{tier}");

            // For example, with current tier 3, tiers 1 and 2 show complete, tier 3 shows actual,
            // and tier 4 and up show default.
            if (tier < currentTier)
            {
                itemPlate.ToState("complete");
            }
            else if (tier == currentTier)
            {
                itemPlate.ToState("actual");
            }
            else
            {
                itemPlate.ToState("default");
            }
        }

        private static ContainerNode WrapRootNode(AbstractNode rootNode)
        {
            return new StateDependsOnAspectRatioNode(rootNode, rootNode.FindById<IControlComponentHolder>("map_popup"), rootNode.FindById<AbstractNode>("map_screen"));
        }

        private void ClosePopup()
        {
            DoClose(Unit.Nothing);
        }
    }
}
