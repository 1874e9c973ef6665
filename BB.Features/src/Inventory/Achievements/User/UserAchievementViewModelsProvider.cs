/*
 * Supplies user achievement view models by delegating each record to the injected factory and
 * ordering every category for display. Bingo and Slots are sorted by city unlock, and Specialty by
 * city id. Gameplay shows up to three collected items first (ordered by the recently completed
 * comparer), then all uncollected items ordered by reward, then the remaining collected ones.
 */
namespace BB.Features.Inventory.Achievements.User
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.Inventory.Achievements.Models;
    using BB.Features.Inventory.Achievements.Models.Comparers;
    using BB.Features.Inventory.Achievements.User.Models;
    using BB.Features.Inventory.Achievements.User.Models.Comparers;
    using Core;

    public class UserAchievementViewModelsProvider : AchievementViewModelsProviderBase<UserAchievementViewModel>
    {
        private const int CountOfCollectedItemsAtTop = 3;

        private readonly IUserAchievementViewModelFactory _achievementViewModelFactory;

        public UserAchievementViewModelsProvider(IStaticDataRepository staticDataRepository,
            IUserAchievementViewModelFactory achievementViewModelFactory)
            : base(staticDataRepository)
        {
            _achievementViewModelFactory = achievementViewModelFactory;
        }

        protected override OperationResult<UserAchievementViewModel> CreateAchievementViewModel(AchievementDto achievement)
        {
            return _achievementViewModelFactory.Create(achievement);
        }

        protected override UserAchievementViewModel[] Sort(List<UserAchievementViewModel> viewModels,
            AchievementCategory category)
        {
            // Sorting works on a copy, so the list passed in keeps its order.
            var collection = new List<UserAchievementViewModel>(viewModels);
            switch (category)
            {
                case AchievementCategory.Bingo:
                case AchievementCategory.Slots:
                    collection.Sort(new AchievementsViewModelCityUnlockComparer());
                    break;
                case AchievementCategory.Gameplay:
                    var collectedItems = collection.Where(vm => vm.IsCollected).ToList();
                    var notCollectedItems = collection.Where(vm => !vm.IsCollected).ToList();
                    collectedItems.Sort(new AchievementsViewModelRecentlyCompletedComparer());
                    notCollectedItems.Sort(new AchievementsViewModelRewardComparer());

                    // With 5 collected and 4 uncollected, the order is 3 collected, then 4
                    // uncollected, then 2 collected. With 1 collected, that one leads, followed by
                    // the 4 uncollected.
                    var countOfCollectedItemsAtTop = Math.Min(CountOfCollectedItemsAtTop, collectedItems.Count);
                    var sortedCollection = new List<UserAchievementViewModel>(viewModels.Count);
                    for (var i = 0; i < countOfCollectedItemsAtTop; i++)
                    {
                        // Always taking index 0 pulls items from the front of the already sorted
                        // collected list.
                        sortedCollection.Add(collectedItems[0]);
                        collectedItems.RemoveAt(0);
                    }

                    sortedCollection.AddRange(notCollectedItems);
                    sortedCollection.AddRange(collectedItems);

                    collection = sortedCollection;
                    break;
                case AchievementCategory.Specialty:
                    collection.Sort(new AchievementsViewModelCityIdComparer());
                    break;
            }

            return collection.ToArray();
        }
    }
}
