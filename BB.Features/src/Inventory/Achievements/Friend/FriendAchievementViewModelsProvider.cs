/*
 * Builds the per-achievement view models for the screen that compares the player's achievements
 * with a friend's, and orders them within a category. CreateAchievementViewModel starts from the
 * static AchievementDto and, for city achievements, replaces the rewards, lock state and
 * collection type with city data. It reads collection state from two sessions: the player's own
 * session for IsCollected and city progress, and the friend's session for IsCollectedByFriend,
 * lock state and reward tier. Sort then places the achievements the player has collected ahead of
 * the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.CityPreview;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Communication.StaticData;
using BB.Features.Communication.StaticData.Dto;
using BB.Features.Inventory.Achievements.Friend.Models;
using BB.Features.Inventory.Achievements.Friend.Models.Comparers;
using BB.Features.Inventory.Achievements.Models;
using BB.Features.Inventory.Achievements.Models.Comparers;
using BB.Features.Models.Rewards;

namespace BB.Features.Inventory.Achievements.Friend
{
    /// <summary>
    /// Supplies FriendAchievementViewModel items to the shared provider base, which also receives
    /// the static data repository.
    /// </summary>
    public class FriendAchievementViewModelsProvider : AchievementViewModelsProviderBase<FriendAchievementViewModel>
    {
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly ICitiesRepository _citiesRepository;
        /// <summary>
        /// The viewing player's own session: it supplies CollectedDate, IsCollected and the
        /// collection progress shown in CityInfo.
        /// </summary>
        private readonly GameSession _userGameSession;
        /// <summary>
        /// The friend's session: it supplies the friend's collection state, the city lock state and
        /// the player level used to pick a reward tier.
        /// </summary>
        private readonly GameSession _friendGameSession;
        /// <summary>
        /// Builds a city facade for a city id and a session; it is called here only with the
        /// friend's session.
        /// </summary>
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly ICityPreviewFacade _cityPreviewFacade;

        public FriendAchievementViewModelsProvider(
            IStaticDataRepository staticDataRepository,
            ICitiesRepository citiesRepository,
            GameSession userGameSession,
            GameSession friendGameSession,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            ICityPreviewFacade cityPreviewFacade)
            : base(staticDataRepository)
        {
            _staticDataRepository = staticDataRepository;
            _citiesRepository = citiesRepository;
            _userGameSession = userGameSession;
            _friendGameSession = friendGameSession;
            _cityFacadeFactory = cityFacadeFactory;
            _cityPreviewFacade = cityPreviewFacade;
        }

        /// <summary>
        /// Each early return below hands back an OperationResult built without a view model,
        /// instead of one that describes the achievement.
        /// </summary>
        protected override Core.OperationResult<FriendAchievementViewModel> CreateAchievementViewModel(AchievementDto achievement)
        {
            var category = (AchievementCategory)achievement.type;
            var credits = achievement.credits;
            var coins = achievement.coins;
            // Only Gameplay achievements start unlocked; for a city achievement that has a city
            // model, the friend's city facade overrides this value.
            var isLocked = category != AchievementCategory.Gameplay;
            CityModel city = null;
            CityAchievementDto cityAchievement;

            // Stamp is kept unless a city model supplies its own CollectionType.
            var collectionType = CollectionType.Stamp;
            
            if (_staticDataRepository.CityAchievement.TryGetValue(achievement.id, out cityAchievement))
            {
                var cityId = cityAchievement.city_id;

                // A city achievement whose city preview cannot be launched is dropped, whatever
                // its category.
                if (!_cityPreviewFacade.CanLaunch(cityId))
                {
                    return new Core.OperationResult<FriendAchievementViewModel>();
                }
                
                city = _citiesRepository
                    .Get(cityId);

                if (city != null)
                {
                    if (!city.IsAvailable)
                    {
                        return new Core.OperationResult<FriendAchievementViewModel>();
                    }
                    
                    CityLevelInfo cityLevel;
                    // Tier rewards, when present, replace the static credits and coins. A tier
                    // that has only a Coins reward keeps the static credits.
                    if (TryGetCityTierInfo(city.CityLevels, achievement.id, out cityLevel))
                    {
                        RewardModel reward;
                        if (cityLevel.TryGetReward(RewardType.Credits, out reward))
                        {
                            credits = (int)reward.Amount;
                        }

                        if (cityLevel.TryGetReward(RewardType.Coins, out reward))
                        {
                            coins = (int)reward.Amount;
                        }
                    }

                    // Locked reflects the friend's session, not the player's own.
                    isLocked = _cityFacadeFactory(cityId, _friendGameSession).Locked;

                    collectionType = city.CollectionType;
                }
                else if (category != AchievementCategory.Gameplay)
                {
                    // A city achievement with no city model survives only when its category is
                    // Gameplay; it then keeps the static rewards and has empty CityInfo.
                    return new Core.OperationResult<FriendAchievementViewModel>();
                }
            }
            else if (category != AchievementCategory.Gameplay)
            {
                return new Core.OperationResult<FriendAchievementViewModel>();
            }

            // Time.Now is only a placeholder date; IsCollected below tells whether the date is
            // real.
            var achievementCollectDate = Time.Now;
            Achievement myAchievement;
            if (_userGameSession.GameInfo.Achievements.TryGetValue(achievement.id, out myAchievement))
            {
                achievementCollectDate = myAchievement.CollecteDate;
            }

            var friendAchievementCollectDate = Time.Now;
            Achievement friendsAchievement;
            if (_friendGameSession.GameInfo.Achievements.TryGetValue(achievement.id, out friendsAchievement))
            {
                friendAchievementCollectDate = friendsAchievement.CollecteDate;
            }

            // IsCollected and IsCollectedByFriend depend only on whether each session's
            // Achievements map has this id; CityInfo pairs the player's own progress for the city
            // with the city's CardCost.
            return new Core.OperationResult<FriendAchievementViewModel>(new FriendAchievementViewModel
            {
                Id = achievement.id,
                Name = achievement.name,
                Description = achievement.description,
                Credits = credits,
                Coins = coins,
                Category = category,
                CollectedDate = achievementCollectDate,
                IsLocked = isLocked,
                IsCollected = myAchievement != null,
                CollectedDateByFriend = friendAchievementCollectDate,
                IsCollectedByFriend = friendsAchievement != null,
                CityInfo = city == null ? FriendAchievementCityInfo.Empty : new FriendAchievementCityInfo(_userGameSession.Collections[city.Id].Progress, city.CardCost),
                CollectionType = collectionType
            });
        }

        /// <summary>
        /// The split depends only on the player's IsCollected, not on the friend's. Where preserves
        /// input order, so in a category not named below both groups keep the order they arrived
        /// in.
        /// </summary>
        protected override FriendAchievementViewModel[] Sort(List<FriendAchievementViewModel> viewModels, AchievementCategory category)
        {
            var completedViewModels = viewModels.Where(vm => vm.IsCollected).ToList();
            var incompleteViewModels = viewModels.Where(vm => !vm.IsCollected).ToList();

            // Gameplay lists its collected items newest first and its uncollected items by the
            // reward comparer, which puts items without credits before items with credits.
            if (category == AchievementCategory.Gameplay)
            {
                completedViewModels.Sort(new AchievementsViewModelRecentlyCompletedComparer());
                incompleteViewModels.Sort(new AchievementsViewModelRewardComparer());
            }
            else
            {
                // City, BumpFlipper and Collection share the newest-first order for collected
                // items but use the incomplete comparer for the rest.
                switch (category)
                {
                    case AchievementCategory.City:
                    case AchievementCategory.BumpFlipper:
                    case AchievementCategory.Collection:
                        completedViewModels.Sort(new AchievementsViewModelRecentlyCompletedComparer());
                        incompleteViewModels.Sort(new AchievementsViewModelIncompleteComparer());
                        break;
                }
            }
         
            
            // Collected items always come first, followed by uncollected items; the result has the
            // same count as the input.
            var sortedViewModels = new List<FriendAchievementViewModel>(viewModels.Count);
            sortedViewModels.AddRange(completedViewModels);
            sortedViewModels.AddRange(incompleteViewModels);

            return sortedViewModels.ToArray();
        }

        /// <summary>
        /// Picks the city level entry for this achievement whose PlayerLevel the friend has
        /// reached. It takes the last such entry in array order, or else the first matching entry.
        /// Example: entries for the id at levels 1, 5 and 10 with friend level 7 give 1, then 5,
        /// and 10 is skipped, so the result is 5. At friend level 0 with entries 3 and 5, the
        /// result is 3.
        /// </summary>
        private bool TryGetCityTierInfo(CityLevelInfo[] cityLevels, int achievementId, out CityLevelInfo cityLevel)
        {
            // The tier is chosen by the friend's level, so the rewards shown follow the friend's
            // progress.
            var playerLevel = _friendGameSession.UserInventory.LevelInfo.Level;

            cityLevel = null;
            foreach (var city in cityLevels)
            {
                if (city.AchievementId == achievementId)
                {
                    // The null check makes the first matching entry a fallback even when its level
                    // is above the friend's.
                    if (city.PlayerLevel <= playerLevel || cityLevel == null)
                    {
                        cityLevel = city;
                    }
                }
            }

            return cityLevel != null;
        }
    }
}
