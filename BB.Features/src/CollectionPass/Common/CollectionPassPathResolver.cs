/*
 * Builds asset paths for collection pass views by joining a fixed folder under
 * dynamic/features/collection_pass with a file name. Some folders are shared. The inventory
 * widget, its tooltip item and its config.json all sit under in_inventory. The confirmation popup
 * and the expired popup both sit under popup.
 */
namespace BB.Features.CollectionPass.Common
{
    public class CollectionPassPathResolver : ICollectionPassPathResolver
    {
        /// <summary>
        /// Each property returns a fixed literal, so changing one moves every path built from it.
        /// </summary>
        private static string InventoryBundleId => "dynamic/features/collection_pass/in_inventory";
        private static string WinningPopupBundleId => "dynamic/features/collection_pass/win_popup";
        private static string UseAnimationBundleId => "dynamic/features/collection_pass/use_animation";
        private static string PopupsBundleId => "dynamic/features/collection_pass/popup";
        private static string RewardIconPath => "dynamic/features/collection_pass/reward_icon";
        private static string TutorialPath => "dynamic/features/collection_pass/rules";

        public string ResolveInventoryWidgetViewPath()
        {
            return $"{InventoryBundleId}/collection_pass.object";
        }

        public string ResolveWinningPopupViewPath()
        {
            return $"{WinningPopupBundleId}/scene.object";
        }

        public string ResolveUseAnimationViewPath()
        {
            return $"{UseAnimationBundleId}/use_animation.object";
        }

        public string ResolveConfirmationPopupViewPath()
        {
            return $"{PopupsBundleId}/confirmation.object";
        }

        public string ResolveInventoryTooltipItemViewPath()
        {
            return $"{InventoryBundleId}/tooltip_item.object";
        }

        public string ResolveInventoryWidgetConfigPath()
        {
            // This is the only path here that points to a JSON config rather than a .object scene.
            return $"{InventoryBundleId}/config.json";
        }

        public string ResolveRewardIconPath()
        {
            return $"{RewardIconPath}/scene.object";
        }

        public string ResolveExpiredPopupViewPath()
        {
            return $"{PopupsBundleId}/expired_popup.object";
        }

        public string ResolveTutorialPath()
        {
            return $"{TutorialPath}/scene.object";
        }
    }
}
