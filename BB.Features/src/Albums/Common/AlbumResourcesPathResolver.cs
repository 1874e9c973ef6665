/*
 * Maps an album id and a kind of album resource to a resource path or bundle id string. Each
 * public method either uses one fixed template containing {0} or picks a template by a
 * CompletedItemType, AlbumPage or RewardDestination switch. The template then goes to
 * FormatWithAlbumPrefix, directly or through GetMainLayoutPath or GetPageContentPathInternal, and
 * that method looks up the album's prefix in AlbumPrefixProvider and substitutes it. The class has
 * no fields, so calls are independent and need no order. Unknown item and page values throw, while
 * an unknown reward destination falls back to a generic template.
 */
using System;
using BB.Features.Albums.Common.CompletedItems.Models;
using BB.Features.Albums.Common.Layout;
using BB.Features.Rewards;

namespace BB.Features.Albums.Common
{
	/// <summary>
	/// Builds resource paths by substituting the album prefix for {0}, e.g. album 2 with
	/// ".../albums/{0}/main/common" gives ".../albums/blitzmas/main/common". Every method throws
	/// ArgumentOutOfRangeException for an album id without a prefix.
	/// </summary>
	internal class AlbumResourcesPathResolver : IAlbumResourcesPathResolver
	{
		/// <summary>
		/// The result is a bundle id rather than an object path: the template ends at a folder,
		/// with no .object file.
		/// </summary>
		public string GetMainLayoutCommonResourceBundleId(int albumId)
		{
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/main/common", albumId);
		}

		public string GetFeaturedDockIconPath(int albumId)
		{
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/main/fd_icon/scene.object", albumId);
		}

		/// <summary>
		/// Sticker and StickerFromChest share the file name album_sticker_collect.object and differ
		/// only by folder (sticker_collect versus sticker_reveal), so changing one folder does not
		/// affect the other.
		/// </summary>
		public string GetCollectItemPath(int albumId, CompletedItemType itemType)
		{
			switch (itemType)
			{
				case CompletedItemType.Sticker:
					return FormatWithAlbumPrefix("dynamic/features/albums/{0}/complete/sticker_collect/album_sticker_collect.object", albumId);
				case CompletedItemType.StickerFromChest:
					return FormatWithAlbumPrefix("dynamic/features/albums/{0}/complete/sticker_reveal/album_sticker_collect.object", albumId);
				case CompletedItemType.Set:
					return FormatWithAlbumPrefix("dynamic/features/albums/{0}/complete/set/set_complete.object", albumId);
				case CompletedItemType.Album:
					return FormatWithAlbumPrefix("dynamic/features/albums/{0}/complete/album/album_complete.object", albumId);

				default:
					// New CompletedItemType values must get a case here or they throw.
					throw new ArgumentOutOfRangeException(nameof(itemType), itemType, null);
			}
		}

		/// <summary>
		/// Only forwards to GetPageContentPathInternal, where the page-to-template choice is made.
		/// </summary>
		public string GetPageContentPath(int albumId, AlbumPage page)
		{
			return GetPageContentPathInternal(albumId, page);
		}

		public string GetContainerPath(int albumId)
		{
			// GetMainLayoutPath only forwards to FormatWithAlbumPrefix, so both produce identical
			// paths.
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/container/scene.object");
		}

		public string GetStickerMainTemplatePath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/templates/main/scene.object");
		}

		/// <summary>
		/// The destination becomes a template before the album prefix is looked up, so an unknown
		/// destination never throws, but an album id without a prefix still does.
		/// </summary>
		public string GetStickerRewardTemplatePath(int albumId, RewardDestination destination)
		{
			return GetMainLayoutPath(albumId, GetStickerRewardTemplatePathByDestination(destination));
		}

		/// <summary>
		/// This is another folder-level bundle id, under complete/ next to the completed-item
		/// object paths.
		/// </summary>
		public string GetCollectItemCommonResourceBundleId(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/complete/common");
		}

		public string GetStickerInfoPopupPath(int albumId)
		{
			// The '#' inside these file names is passed through string.Format unchanged; only {0}
			// is replaced.
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/set_page/sticker_info_popup#.object");
		}

		public string GetStickerInfoTooltipPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/set_page/banner#.object");
		}

		public string GetStickerInfoDescriptionPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/set_page/description#.object");
		}

		public string GetBffBadgePath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/bingo/bff_badge/pa_over_bff_badge#.object");
		}

		public string GetBffBadgeContentPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/bingo/bff_badge/badge.object");
		}

		/// <summary>
		/// A bundle id for recompletion/main; the instructional, confirmation, reward and round
		/// popups below are .object files inside this same folder.
		/// </summary>
		public string GetRecompleteBundleId(int albumId)
		{
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/recompletion/main", albumId);
		}

		public string GetRecompleteInfoPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/main/instructional_popup.object");
		}

		public string GetRecompleteConfirmPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/main/confirmation_popup.object");
		}

		public string GetRecompleteRewardPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/main/reward_popup.object");
		}

		public string GetRecompleteRoundPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/main/round_popup.object");
		}

		/// <summary>
		/// These two popups live in recompletion/info_popup, not in the recompletion/main bundle
		/// folder used by the popups above.
		/// </summary>
		public string GetCompleteAgainPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/info_popup/scene.object");
		}

		public string GetCompleteLimitPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/recompletion/info_popup/recompletion_limit.object");
		}

		public string GetBadgeProfilePath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/badge/inventory/scene.object");
		}

		public string GetBadgeChatPath(int albumId)
		{
			// Chat and leaderboard badges resolve to the same scene path.
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/badge/album_completion/scene.object", albumId);
		}

		public string GetBadgeLeaderboardPath(int albumId)
		{
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/badge/album_completion/scene.object", albumId);
		}

		public string GetYouAlmostTherePopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/crafting_page/welcome_popup#.object");
		}

		public string GetSelectStickersPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/crafting_page/select_stickers_popup#.object");
		}

		public string GetSelectStickerTemplatePath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/crafting_page/sticker_select_template#.object");
		}

		public string GetExceededRarityPopupPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/crafting_page/exceed_amount_popup#.object");
		}

		/// <summary>
		/// This is not the path returned by GetCollectItemPath for StickerFromChest, which points
		/// into complete/sticker_reveal; this one uses complete/sticker_from_chest/scene.object.
		/// </summary>
		public string GetStickerFromChestPath(int albumId)
		{
			return FormatWithAlbumPrefix("dynamic/features/albums/{0}/complete/sticker_from_chest/scene.object", albumId);
		}

		/// <summary>
		/// The missing-sticker templates sit in the same templates/reward folder as the reward
		/// templates chosen by GetStickerRewardTemplatePathByDestination.
		/// </summary>
		public string GetMissingStickerQuestPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/templates/reward/quest_missing.object");
		}

		public string GetMissingStickerRoomModuleDescribedPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/templates/reward/brm_description_missing.object");
		}

		public string GetMissingStickerBffPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/templates/reward/bff_missing#.object");
		}

		/// <summary>
		/// Despite the name, this returns a path string like the other methods, pointing at
		/// sounds.object in the crafting page folder.
		/// </summary>
		public string GetAlbumCraftingCommonSounds(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/main/layout/crafting_page/sounds.object");
		}

		public string GetInventoryTabContentPath(int albumId)
		{
			return GetMainLayoutPath(albumId, "dynamic/features/albums/{0}/inventory/tab_icon/scene.object");
		}

		/// <summary>
		/// Static and uncached: every call looks the prefix up again, so a prefix added to
		/// AlbumPrefixProvider later is picked up by the next call.
		/// </summary>
		private static string FormatWithAlbumPrefix(string pathFormat, int albumId)
		{
			var prefix = AlbumPrefixProvider.GetPrefixById(albumId);
			if (prefix == null)
			{
				// This overload of ArgumentOutOfRangeException takes the message as the
				// parameter-name argument.
				throw new ArgumentOutOfRangeException($"Can't find album name for albumId {albumId}");
			}
			// Path templates must contain no braces other than {0}, or string.Format throws
			// FormatException.
			return string.Format(pathFormat, prefix);
		}

		/// <summary>
		/// The package argument is a complete path template containing {0}; the method only
		/// reorders the arguments into FormatWithAlbumPrefix's (template, albumId) order.
		/// </summary>
		private string GetMainLayoutPath(int albumId, string package)
		{
			return FormatWithAlbumPrefix(package, albumId);
		}

		/// <summary>
		/// All five pages share main/layout/ and differ only in the subfolder; for example,
		/// AlbumPage.Set with prefix p gives
		/// dynamic/features/albums/p/main/layout/set_page/scene.object.
		/// </summary>
		private string GetPageContentPathInternal(int albumId, AlbumPage page)
		{
			string path;
			switch (page)
			{
				case AlbumPage.Main:
					path = "dynamic/features/albums/{0}/main/layout/main_page/scene.object";
					break;

				case AlbumPage.Rules:
					path = "dynamic/features/albums/{0}/main/layout/rules_page/scene.object";
					break;

				case AlbumPage.CraftingRules:
					path = "dynamic/features/albums/{0}/main/layout/rules_crafting_page/scene.object";
					break;

				case AlbumPage.Set:
					path = "dynamic/features/albums/{0}/main/layout/set_page/scene.object";
					break;

				case AlbumPage.Crafting:
					path = "dynamic/features/albums/{0}/main/layout/crafting_page/scene.object";
					break;

				default:
					// A new AlbumPage value needs its own case here, otherwise it throws.
					throw new ArgumentOutOfRangeException(nameof(page), page, null);
			}
			// Formatting happens once, after the switch, so an unknown page throws for the page
			// before any prefix lookup, even when the album id also has no prefix.
			return FormatWithAlbumPrefix(path, albumId);
		}

		/// <summary>
		/// Returns the template still containing {0}; the caller substitutes the prefix, so this
		/// method needs no album id and cannot fail.
		/// </summary>
		private static string GetStickerRewardTemplatePathByDestination(RewardDestination destination)
		{
			switch (destination)
			{
				case RewardDestination.QuestV2:
					return "dynamic/features/albums/{0}/templates/reward/quest.object";
				case RewardDestination.RoomBadge:
					return "dynamic/features/albums/{0}/templates/reward/bff#.object";
				// Any destination other than QuestV2 or RoomBadge falls back to the generic reward
				// template instead of throwing.
				default:
					return "dynamic/features/albums/{0}/templates/reward/scene.object";
			}
		}
	}
}
