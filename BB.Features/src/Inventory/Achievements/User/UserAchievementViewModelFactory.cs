/*
 * Converts one static achievement record into a user view model, or into an empty, not-completed
 * result that makes the provider skip it. City-linked achievements need a launchable, available
 * city. Their rewards come from the city level tier matching the player's level, their lock state
 * from the city facade, and their item progress from either the tournament collection or the
 * session's per-tier collection. Achievements with no city link, or whose city is not in the
 * repository, survive only in the Gameplay category, with zero items and the record's own rewards.
 * An achievement counts as collected when its collection is full or when the session holds a
 * record for it.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using System;
    using System.Linq;
    using BB.Features.City;
    using BB.Features.City.Models;
    using BB.Features.CityPreview;
    using BB.Features.Communication;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.User.Models;
    using BB.Features.Models.Rewards;
    using BB.Utils;
    using Core;

    internal class UserAchievementViewModelFactory : IUserAchievementViewModelFactory
    {
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        private readonly GameSession _gameSession;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly ICityPreviewFacade _previewFacade;

        public UserAchievementViewModelFactory(IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository,
            GameSession gameSession,
            Func<int, ICityFacade> cityFacadeFactory, ICityPreviewFacade cityPreviewFacade)
        {
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
            _previewFacade = cityPreviewFacade;
        }

        public OperationResult<UserAchievementViewModel> Create(AchievementDto achievement)
        {
            var category = (AchievementCategory) achievement.type;
            var credits = achievement.credits;
            var coins = achievement.coins;
            var dailyCredits = 0;
            var dailyCoins = 0;
            var totalItems = 0;
            // Defaults: non-Gameplay achievements start locked, Gameplay ones unlocked, until a
            // city facade supplies the real lock state.
            var isLocked = category != AchievementCategory.Gameplay;
            var collected = 0;
            CityModel city = null;
            CollectionType collectionType = CollectionType.Images;

            if (_staticDataRepository.CityAchievement.TryGetValue(achievement.id, out var cityAchievement))
            {
                var cityId = cityAchievement.city_id;

                // A city that cannot be launched hides the achievement in every category.
                if (!_previewFacade.CanLaunch(cityId))
                {
                    return new OperationResult<UserAchievementViewModel>();
                }

                // A null city falls through to the else branch below, which keeps only Gameplay
                // achievements, with no city data.
                city = _citiesRepository.Get(cityId);
                if (city != null)
                {
                    if (!city.IsAvailable)
                    {
                        return new OperationResult<UserAchievementViewModel>();
                    }

                    var cityTier = GetCityTierInfo(city.CityLevels, achievement.id);
                    var levelTier = cityTier.Level;

                    // Tier rewards override the record's credits and coins; the daily amounts stay
                    // 0 unless the tier has them. The cast to int drops any fractional part.
                    if (cityTier.TryGetReward(RewardType.Credits, out var reward))
                    {
                        credits = (int) reward.Amount;
                    }

                    if (cityTier.TryGetReward(RewardType.DailyCredits, out reward))
                    {
                        dailyCredits = (int) reward.Amount;
                    }

                    if (cityTier.TryGetReward(RewardType.Coins, out reward))
                    {
                        coins = (int) reward.Amount;
                    }

                    if (cityTier.TryGetReward(RewardType.DailyCoins, out reward))
                    {
                        dailyCoins = (int) reward.Amount;
                    }

                    var cityFacade = _cityFacadeFactory(cityId);
                    isLocked = cityFacade.Locked;

                    // Item1 is the total item count and Item2 the collected count.
                    var collectionInfo = GetCollectionItemsCountInfo(cityFacade, levelTier);
                    totalItems = collectionInfo.Item1;
                    collected = collectionInfo.Item2;

                    collectionType = city.CollectionType;
                }
                else if (category != AchievementCategory.Gameplay)
                {
                    return new OperationResult<UserAchievementViewModel>();
                }
            }
            else if (category != AchievementCategory.Gameplay)
            {
                return new OperationResult<UserAchievementViewModel>();
            }

            // Without a session record, the collected date falls back to the current time.
            var collectedDate = Time.Now;
            if (_gameSession.GameInfo.Achievements.TryGetValue(achievement.id,
                out var gameInfoAchievement))
            {
                collectedDate = gameInfoAchievement.CollecteDate;
            }

            // For example, 5 of 5 items counts as collected, 3 of 5 counts only with a session
            // record, and 0 of 0 never counts through items, because totalItems must be non-zero.
            var isCollected = (totalItems != 0 && totalItems == collected) || gameInfoAchievement != null;

            var viewModel = new UserAchievementViewModel
            {
                Id = achievement.id,
                Name = achievement.name,
                Description = achievement.description,
                Credits = credits,
                Coins = coins,
                DailyCredits = dailyCredits,
                DailyCoins = dailyCoins,
                TotalItems = totalItems,
                CollectedItems = collected,
                Category = category,
                CollectedDate = collectedDate,
                IsLocked = !isCollected && isLocked,
                IsCollected = isCollected,
                City = city,
                ResourcePath = $"dynamic/features/achievements/{achievement.id}/scene.object",
                CollectionType = collectionType
            };
            return new OperationResult<UserAchievementViewModel>(viewModel);
        }

        /// <summary>
        /// Picks the tier with the highest PlayerLevel not above the player's level, starting from
        /// the lowest tier. With tiers at levels 1, 10 and 20 and a player at 15, the loop moves
        /// from 1 to 10 and skips 20, giving 10. A player at level 0 matches none and keeps the
        /// lowest tier, 1.
        /// </summary>
        private CityLevelInfo GetCityTierInfo(CityLevelInfo[] cityLevels, int achievementId)
        {
            var levelInfo = _gameSession.UserInventory.LevelInfo;
            var playerLevel = levelInfo.Level;
            var cityTiers = cityLevels.Where(c => c.AchievementId == achievementId).ToList();
            var currentTier = cityTiers.MinBy(x => x.PlayerLevel);
            foreach (var tier in cityTiers)
            {
                if (tier.PlayerLevel > playerLevel || currentTier.PlayerLevel >= tier.PlayerLevel)
                {
                    continue;
                }

                currentTier = tier;
            }

            return currentTier;
        }

        /// <summary>
        /// Returns (total, collected) for the chosen tier.
        /// </summary>
        private Tuple<int,int> GetCollectionItemsCountInfo(ICityFacade cityFacade, int levelTier)
        {
            int totalItems = 0;
            int collected = 0;
            if (cityFacade.City.Tournament)
            {
                var collectionInfo = cityFacade.Collection;
                // Tier numbering here assumes the current tier is one past the completed ones.
                // With 2 completed tiers the current tier is 3: tier 3 counts items with a
                // positive Amount, tiers 1 and 2 report total as collected, and tier 4 and above
                // report 0 collected.
                var currentTier = cityFacade.TiersInfo.GetCompletedTiersCount() + 1;
                totalItems = collectionInfo.TotalCount;
                if (levelTier == currentTier)
                {
                    collected = collectionInfo.Items.Count(c => c.Amount > 0);
                }
                else if (levelTier < currentTier)
                {
                    collected = totalItems;
                }
            }
            else
            {
                var collectionsGameInfo = _gameSession.Collections[cityFacade.City.Id];
                // The level tier is cast to CityTier; a tier absent from the session's collections
                // leaves both counts at 0.
                if (collectionsGameInfo.TierCollections.TryGetValue((CityTier) levelTier, out var tierCollection))
                {
                    totalItems = tierCollection.ItemsCount;
                    collected = tierCollection.CollectedItemsCount;
                }
            }

            return new Tuple<int, int>(totalItems, collected);
        }
    }
}
