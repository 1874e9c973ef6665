/*
 * Builds asset paths for the collection items description popup and its parts. Every path is
 * MainBundleId, a slash and a fixed file name ending in .object, so changing MainBundleId moves
 * all of them together.
 */
namespace BB.Features.Inventory.CollectionItems.Description.Common
{
    public class CollectionItemsDescriptionPathResolver : ICollectionItemsDescriptionPathResolver
    {
        /// <summary>
        /// Shared prefix of every resolved path. For example, ResolveChestViewPath returns
        /// "dynamic/features/inventory/collections_popup/available_chest.object".
        /// </summary>
        public string MainBundleId => "dynamic/features/inventory/collections_popup";

        public string ResolveCollectionItemsDescriptionPopupPath()
        {
            return $"{MainBundleId}/collections_popup.object";
        }
        
        public string ResolveDescriptionTemplatePath()
        {
            return $"{MainBundleId}/description_template.object";
        }
        
        public string ResolveChestViewPath()
        {
            return $"{MainBundleId}/available_chest.object";
        }

        public string ResolveGiftViewPath()
        {
            return $"{MainBundleId}/available_gift.object";
        }

        /// <summary>
        /// The five-reel slots view resolves to available_reel_slots.object, with no count in the
        /// file name.
        /// </summary>
        public string ResolveFiveReelSlotsViewPath()
        {
            return $"{MainBundleId}/available_reel_slots.object";
        }

        public string ResolveScatterGameViewPath()
        {
            return $"{MainBundleId}/available_scatter_game.object";
        }

        public string ResolveShadowCardViewPath()
        {
            return $"{MainBundleId}/available_shadow_card.object";
        }

        public string ResolveWheelViewPath()
        {
            return $"{MainBundleId}/available_wheel.object";
        }
        
        public string ResolveBlitzyTreasureViewPath()
        {
            return $"{MainBundleId}/available_blitzy_treasure.object";
        }

        public string ResolvePickGameViewPath()
        {
            return $"{MainBundleId}/available_pick_game.object";
        }

        /// <summary>
        /// The file name does not follow the method name: the more-gift tooltip resolves to
        /// banner.object.
        /// </summary>
        public string ResolveMoreGiftTooltipViewPath()
        {
            return $"{MainBundleId}/banner.object";
        }

        /// <summary>
        /// Likewise, the must-wait tooltip resolves to tooltip.object.
        /// </summary>
        public string ResolveMustWaitTooltipViewPath()
        {
            return $"{MainBundleId}/tooltip.object";
        }
    }
}
