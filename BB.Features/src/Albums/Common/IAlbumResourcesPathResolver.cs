/*
 * Resolves resource paths and bundle ids for the album screens and popups, each keyed by album id.
 */
using BB.Features.Rewards;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.Layout;

namespace BB.Features.Albums.Common
{
    public interface IAlbumResourcesPathResolver
    {
        /// <summary>
        /// Main layout: the dock icon, the common bundle, the container, and content for each
        /// AlbumPage.
        /// </summary>
        string GetFeaturedDockIconPath(int albumId);
        string GetMainLayoutCommonResourceBundleId(int albumId);
        string GetContainerPath(int albumId);
        string GetPageContentPath(int albumId, AlbumPage page);
        /// <summary>
        /// Sticker templates; the reward template takes a destination that defaults to
        /// RewardDestination.Default.
        /// </summary>
        string GetStickerMainTemplatePath(int albumId);
        string GetStickerRewardTemplatePath(int albumId, RewardDestination destination = RewardDestination.Default);
        
        /// <summary>
        /// Collect item bundle, plus a path chosen per CompletedItemType.
        /// </summary>
        string GetCollectItemCommonResourceBundleId(int albumId);
        string GetCollectItemPath(int albumId, CompletedItemType itemType);

        /// <summary>
        /// Sticker info popup and tooltip, then badge paths for profile, chat and leaderboard.
        /// </summary>
        string GetStickerInfoPopupPath(int albumId);
        string GetStickerInfoTooltipPath(int albumId);
        string GetBadgeProfilePath(int albumId);
        string GetBadgeChatPath(int albumId);
        string GetBadgeLeaderboardPath(int albumId);
        
        /// <summary>
        /// Crafting flow content: the near-completion popup, the sticker-from-chest view, and the
        /// sticker selection popup and its template.
        /// </summary>
        string GetYouAlmostTherePopupPath(int albumId);
        
        string GetStickerFromChestPath(int albumId);
        
        string GetSelectStickersPopupPath(int albumId);
        string GetSelectStickerTemplatePath(int albumId);
        /// <summary>
        /// Exceeded rarity popup, then the crafting common sounds content.
        /// </summary>
        string GetExceededRarityPopupPath(int albumId);

        string GetAlbumCraftingCommonSounds(int albumId);
        
        /// <summary>
        /// Inventory tab content and the sticker info description.
        /// </summary>
        string GetInventoryTabContentPath(int albumId);
        
        string GetStickerInfoDescriptionPath(int albumId);

        /// <summary>
        /// BFF badge and its content.
        /// </summary>
        string GetBffBadgePath(int albumId);
        string GetBffBadgeContentPath(int albumId);
        
        /// <summary>
        /// Recomplete flow: one bundle id plus paths for the info, confirm, reward, round,
        /// complete-again and limit popups.
        /// </summary>
        string GetRecompleteBundleId(int albumId);
        string GetRecompleteInfoPopupPath(int albumId);
        string GetRecompleteConfirmPopupPath(int albumId);
        string GetRecompleteRewardPopupPath(int albumId);
        string GetRecompleteRoundPopupPath(int albumId);
        string GetCompleteAgainPopupPath(int albumId);
        string GetCompleteLimitPopupPath(int albumId);
        /// <summary>
        /// Missing sticker content in three variants: quest, described room module and BFF.
        /// </summary>
        string GetMissingStickerQuestPath(int albumId);
        string GetMissingStickerRoomModuleDescribedPath(int albumId);
        string GetMissingStickerBffPath(int albumId);
    }
}
