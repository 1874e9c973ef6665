/*
 * Declares one tier of a city. A tier has a name, a number and its collection items, and reports
 * whether any item is collected. It also exposes an achievement id and the last earned
 * achievement, its city levels and current level, collection progress, rewards, completion state
 * and counts of completes and recompletes.
 */
using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Features.Communication.Authentication.Model;
using BB.Features.Models.Collections;
using BB.Features.Models.Rewards;

namespace BB.Features.City.Tiers
{
    public interface ITier
    {
        string Name { get; }

        int Number { get; }

        IReadOnlyList<CollectionItem> CollectionItems { get; }
        
        bool IsAnyItemCollected { get; }
     
        int GetAchievementId();

        bool TryGetLastEarnedAchievement(out Achievement achievement);

        CityLevelInfo[] GetAllCityLevels();

        CityLevelInfo GetCurrentCityLevel();

        bool IsInRecompleteState();

        CollectionProgress GetCollectionProgress();

        /// <summary>
        /// Defaults to RewardCategories.All, so a caller passing no filter asks for every category.
        /// A combined value such as Currency | Stars (1 | 2 = 3) asks for just those two.
        /// </summary>
        IEnumerable<RewardModel> GetRewards(RewardCategories categories = RewardCategories.All);
        
        IReadOnlyList<RewardModel> GetRewardsForTierComplete();

        bool IsCompleted();

        int GetRecompleteCount();
        int GetCompleteCount();
    }
}
