/*
 * Maps a reward type to the asset path of its icon and fills an item id into the paths that are
 * per-item templates.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Features.FeaturedSystem
{
    public class BaseItemComponentIconResolver : IItemComponentIconResolver
    {
        /// <summary>
        /// Library asset names. Each is passed through FeaturedSystemHelper.AsLibraryScene when the
        /// map is built. Credits and DailyCredits use the same name, so both get one icon.
        /// </summary>
        private const string LibraryXp = "LIB_XP_Icon";
        private const string LibraryCoins = "LIB_IconCoins";
        private const string LibraryCredits = "LIB_IconCredits";
        private const string LibraryKeys = "LIB_KeysIcon";
        private const string LibrarySlotSpins = "LIB_IconDailySlotSpin";
        private const string LibraryDailyCredits = "LIB_IconCredits";
        private const string LibraryLevel = "LIB_LevelUpCoin";
        private const string LibraryTournamentEntry = "LIB_FreeDailyTournamentLogoIcon";

        /// <summary>
        /// Built once for the type. Library entries are fixed paths. The Achievement, Collection,
        /// Frame and Dauber entries are templates with a {0} slot for the item id.
        /// </summary>
        private static readonly Dictionary<RewardType, string> IconAssetsPathMap = new Dictionary<RewardType, string>
        {
            {RewardType.Xp, FeaturedSystemHelper.AsLibraryScene(LibraryXp)},
            {RewardType.Coins, FeaturedSystemHelper.AsLibraryScene(LibraryCoins)},
            {RewardType.Credits, FeaturedSystemHelper.AsLibraryScene(LibraryCredits)},
            {RewardType.Keys, FeaturedSystemHelper.AsLibraryScene(LibraryKeys)},
            {RewardType.Achievement, "dynamic/features/achievements/{0}/scene.object"},
            {RewardType.Collection, "dynamic/features/collections/{0}/collection.object"},
            {RewardType.SlotSpins, FeaturedSystemHelper.AsLibraryScene(LibrarySlotSpins)},
            {RewardType.Frame, "dynamic/features/frames/{0}/frame.object"},
            {RewardType.Dauber, "dynamic/features/daubers/{0}/dauber.object"},
            {RewardType.DailyCredits, FeaturedSystemHelper.AsLibraryScene(LibraryDailyCredits)},
            {RewardType.Level, FeaturedSystemHelper.AsLibraryScene(LibraryLevel)},
            {RewardType.TournamentEntry, FeaturedSystemHelper.AsLibraryScene(LibraryTournamentEntry)}
        };

        /// <summary>
        /// Reward types missing from the map return false with a null path.
        /// </summary>
        public bool TryResolve(RewardType rewardType, string itemId, out string path)
        {
            if (!IconAssetsPathMap.ContainsKey(rewardType))
            {
                path = null;
                return false;
            }

            path = IconAssetsPathMap[rewardType];

            // A null, empty or whitespace item id skips formatting, so a template keeps its
            // literal {0}. For example, Frame with id "7" gives
            // dynamic/features/frames/7/frame.object.
            if (!string.IsNullOrWhiteSpace(itemId))
            {
                path = string.Format(path, itemId);
            }

            return true;
        }
    }
}
