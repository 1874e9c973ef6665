/*
 * Builds one array of achievement view models per category from the static achievement data. Each
 * array is built the first time it is asked for and then kept for the life of the provider.
 * Subclasses decide how one record becomes a view model and how a category's list is ordered. The
 * base does the rest: it keeps records of the requested category, skips records the subclass could
 * not turn into a model, and keeps only visible or already collected entries. It then sorts them
 * and stamps each with its display position.
 */
namespace BB.Features.Inventory.Achievements
{
    using System;
    using System.Collections.Generic;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.Inventory.Achievements.Models;
    using Core;

    public abstract class AchievementViewModelsProviderBase<T> : IAchievementViewModelsProvider<T>
        where T : AchievementViewModelBase
    {
        /// <summary>
        /// Source of the Achievement dictionary that every category build scans in full.
        /// </summary>
        private readonly IStaticDataRepository _staticDataRepository;

        /// <summary>
        /// Per-category caches: null until the first request, then the same array instance is
        /// handed to every later caller, who may therefore share and see the same view model
        /// objects.
        /// </summary>
        private T[] _bingoViewModels;
        private T[] _slotsViewModels;
        private T[] _gameplayViewModels;
        private T[] _specialtyViewModels;

        protected AchievementViewModelsProviderBase(IStaticDataRepository staticDataRepository)
        {
            _staticDataRepository = staticDataRepository;
        }

        /// <summary>
        /// Routes each of the four categories to its lazily built array; any other enum value
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public T[] this[AchievementCategory category]
        {
            get
            {
                switch (category)
                {
                    case AchievementCategory.Bingo:
                        return BingoViewModels;
                    case AchievementCategory.Slots:
                        return SlotsViewModels;
                    case AchievementCategory.Gameplay:
                        return GameplayViewModels;
                    case AchievementCategory.Specialty:
                        return SpecialtyViewModels;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(category), category, null);
                }
            }
        }

        /// <summary>
        /// Only a null field triggers a build, so an empty result array is cached too and is not
        /// rebuilt on later reads.
        /// </summary>
        private T[] BingoViewModels => _bingoViewModels ?? (_bingoViewModels = CreateBingoViewModels());

        private T[] SlotsViewModels => _slotsViewModels ?? (_slotsViewModels = CreateSlotsViewModels());

        private T[] GameplayViewModels => _gameplayViewModels ?? (_gameplayViewModels = CreateGameplayViewModels());

        private T[] SpecialtyViewModels => _specialtyViewModels ?? (_specialtyViewModels = CreateSpecialtyViewModels());

        /// <summary>
        /// Returning a result whose IsCompleted is false makes the base silently drop that
        /// achievement from the category.
        /// </summary>
        protected abstract OperationResult<T> CreateAchievementViewModel(AchievementDto achievement);

        /// <summary>
        /// Receives only the filtered models; the order of the returned array becomes each model's
        /// OrderId.
        /// </summary>
        protected abstract T[] Sort(List<T> viewModels, AchievementCategory category);

        private T[] CreateBingoViewModels()
        {
            return CreateAchievementsViewModels(AchievementCategory.Bingo);
        }

        private T[] CreateSlotsViewModels()
        {
            return CreateAchievementsViewModels(AchievementCategory.Slots);
        }

        private T[] CreateGameplayViewModels()
        {
            return CreateAchievementsViewModels(AchievementCategory.Gameplay);
        }

        private T[] CreateSpecialtyViewModels()
        {
            return CreateAchievementsViewModels(AchievementCategory.Specialty);
        }

        private T[] CreateAchievementsViewModels(AchievementCategory category)
        {
            var viewModels = new List<T>();
            // Records are matched by casting the enum to int and comparing it with the record's
            // type field, so enum values must equal the type codes in the static data.
            var categoryId = (int) category;

            foreach (var pair in _staticDataRepository.Achievement)
            {
                var achievement = pair.Value;
                if (achievement.type != categoryId)
                {
                    continue;
                }

                var operationResult = CreateAchievementViewModel(achievement);
                if (!operationResult.IsCompleted)
                {
                    continue;
                }

                var viewModel = operationResult.Result;
                // A hidden achievement still appears once it has been collected.
                if (achievement.visible || viewModel.IsCollected)
                {
                    viewModels.Add(viewModel);
                }
            }

            var result = Sort(viewModels, category);
            // Positions are stamped after sorting, so OrderId 0 is the first item shown, 1 the
            // second, and so on.
            for (var i = 0; i < result.Length; i++)
            {
                result[i].OrderId = i;
            }

            return result;
        }
    }
}
