/*
 * Represents one tier of a city: its collection items, the city levels whose rewards it grants,
 * and the player's progress through it. Progress comes from the city's entry in the session's
 * CitiesCompleted count, which drives recomplete state, completion counts and the current level.
 * When a tier's levels run past its own number, repeated completions move it up through those
 * levels. GetRewards reads rewards from the level chosen by GetCurrentCityLevel, and a locked city
 * always falls back to the level supplied for locked cities.
 */
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using BB.Utils;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.City.Tiers
{
    public class Tier : ITier
    {
        private readonly CityModel _cityModel;
        private readonly CityLevelInfo[] _cityLevels;
        private readonly GameSession _gameSession;
        private readonly LockInfo.ICityLockInfo _cityLockInfo;
        /// <summary>
        /// Fallback level returned when the city is locked or no level matches the player's level.
        /// </summary>
        private readonly CityLevelInfo _cityLevelForLockedCity;

        public Tier(CityModel cityModel, TierModel model, IReadOnlyList<CollectionItem> collectionItems,
            CityLevelInfo cityLevelForLockedCity, GameSession gameSession,
            LockInfo.ICityLockInfo cityLockInfo)
        {
            _cityModel = cityModel;
            _cityLevels = model.CityLevels;
            _gameSession = gameSession;
            _cityLockInfo = cityLockInfo;
            _cityLevelForLockedCity = cityLevelForLockedCity;

            Name = model.Name;
            Number = model.Number;
            CollectionItems = collectionItems;
        }

        public string Name { get; }
        public int Number { get; }
        public IReadOnlyList<CollectionItem> CollectionItems { get; }

        public bool IsAnyItemCollected => CollectionItems.Any(a => a.IsCollected);

        /// <summary>
        /// True when this tier owns levels beyond its own number, as the last tier built by
        /// TiersFactory can, which lets repeated completions advance its level.
        /// </summary>
        private bool SupportRecomplete => _cityLevels.Any(x => x.Level > Number);

        public int GetAchievementId()
        {
            int tierLevel = GetTierLevel();
            // First throws if no level has the tier level, so the configured levels must include
            // it.
            return _cityLevels.First(x => x.Level == tierLevel).AchievementId;
        }

        public bool TryGetLastEarnedAchievement(out Achievement achievement)
        {
            Achievement lastEarnedAchievement = null;
            // Walks levels in array order and keeps the last one with a non-null stored
            // achievement, so later entries win over earlier ones.
            foreach (CityLevelInfo cityLevelInfo in _cityLevels)
            {
                if (!_gameSession.GameInfo.Achievements.TryGetValue(cityLevelInfo.AchievementId, out var achievementStorage)) continue;
                if (achievementStorage == null) continue;
                lastEarnedAchievement = achievementStorage;
            }

            achievement = lastEarnedAchievement;
            return achievement != null;
        }

        public CityLevelInfo[] GetAllCityLevels()
        {
            return _cityLevels;
        }

        public CityLevelInfo GetCurrentCityLevel()
        {
            if (_cityLockInfo.Locked)
            {
                return _cityLevelForLockedCity;
            }

            int tierLevel = GetTierLevel();
            var playerLevel = _gameSession.UserInventory.LevelInfo.Level;
            // Only levels at the tier level that the player's level has reached qualify, and among
            // them the highest PlayerLevel wins. Example: requirements 10, 30 and 50 with player
            // level 35 give the level needing 30.
            var checkedLevels = _cityLevels.Where(x => x.Level == tierLevel && x.PlayerLevel <= playerLevel).ToList();
            if (checkedLevels.Any())
            {
                return checkedLevels.MaxBy(x => x.PlayerLevel);
            }

            // No level has been reached yet, so the locked-city level is used.
            return _cityLevelForLockedCity;
        }

        public bool IsInRecompleteState()
        {
            if (!SupportRecomplete) return false;
            int lastCompletedTierNumber = GetLastCompletedTierNumber();
            // Example: tier 3 with 4 recorded completions is in recomplete state; with 2 it is
            // not.
            return lastCompletedTierNumber >= Number;
        }

        public CollectionProgress GetCollectionProgress()
        {
            // In recomplete state, progress counts items with any Amount instead of collected
            // items; the second value is the total item count in both branches.
            if (IsInRecompleteState())
            {
                return new CollectionProgress(CollectionItems.Count(x => x.Amount > 0), CollectionItems.Count);
            }

            int collectedCount = CollectionItems.Count(x => x.IsCollected);
            int notCollectedCount = CollectionItems.Count;
            return new CollectionProgress(collectedCount, notCollectedCount);
        }

        public bool IsCompleted()
        {
            // All is true for an empty list, so a tier without collection items always reports
            // completed.
            return CollectionItems.All(x => x.IsCollected);
        }

        public int GetRecompleteCount()
        {
            if (IsInRecompleteState())
            {
                int lastCompletedTierNumber = GetLastCompletedTierNumber();
                // Example: tier 3 with 5 completions has been recompleted 2 times.
                return lastCompletedTierNumber - Number;
            }

            return 0;
        }

        public int GetCompleteCount()
        {
            if (IsInRecompleteState())
            {
                int lastCompletedTierNumber = GetLastCompletedTierNumber();
                // Counts the first completion too, so the same example gives 3.
                return lastCompletedTierNumber + 1 - Number;
            }

            if (IsCompleted())
            {
                return 1;
            }

            return 0;
        }

        public IEnumerable<RewardModel> GetRewards(RewardCategories categories = RewardCategories.All)
        {
            // All rewards come from the current level, so a locked city shows the rewards of the
            // locked-city level.
            CityLevelInfo cityLevel = GetCurrentCityLevel();

            IEnumerable<RewardModel> rewardModels = Enumerable.Empty<RewardModel>();
            if (IsCategorySet(categories, RewardCategories.Currency))
            {
                rewardModels = rewardModels.Concat(cityLevel.GetCurrencyRewards());
            }

            if (IsCategorySet(categories, RewardCategories.Others))
            {
                rewardModels = rewardModels.Concat(cityLevel.GetItemRewards());
            }

            // Star rewards apply only to cities in the Bingo category.
            if (_cityModel.Category == CityCategory.Bingo && IsCategorySet(categories, RewardCategories.Stars))
            {
                rewardModels = rewardModels.Concat(cityLevel.GetStarsRewards());
            }

            return rewardModels;
        }

        public IReadOnlyList<RewardModel> GetRewardsForTierComplete()
        {
            return GetRewards(RewardCategories.Currency).ToList();
        }

        private static bool IsCategorySet(RewardCategories categories, RewardCategories categoryForCheck)
        {
            // Flag test that is true when any bit of categoryForCheck is set in categories.
            return (categories & categoryForCheck) != RewardCategories.None;
        }

        private int GetTierLevel()
        {
            if (SupportRecomplete)
            {
                var lastCompleted = GetLastCompletedTierNumber();
                // The next level to play is one past the completions, capped at the highest level.
                // Example: levels 3 to 5 with 3 completions give 4, and 6 completions give 5.
                var currentTierLevel = lastCompleted + 1;
                var maxLevel = _cityLevels.Max(x => x.Level);

                if (currentTierLevel >= maxLevel)
                {
                    return maxLevel;
                }

                if (_cityLevels.Any(x => x.Level == currentTierLevel))
                {
                    return currentTierLevel;
                }

                // A gap in the configured levels falls back to the tier's own number.
                return Number;
            }

            return Number;
        }

        private int GetLastCompletedTierNumber()
        {
            // Completion count stored for this city id, read through GetWithDefault when the city
            // has no entry.
            return _gameSession.GameInfo.CitiesCompleted.GetWithDefault(_cityModel.Id);
        }
    }
}
