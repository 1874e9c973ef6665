/*
 * Decides whether the map and city tutorials count as completed for a city type, and whether the
 * player is new. Each answer is worked out again on every call from dynamic config flags, tutorial
 * step state and FTUE state, with nothing cached. A config disable flag wins over step progress,
 * and city types other than Bingo and Slots are never completed.
 */
using System;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;
using DynamicConfig;

namespace BB.Features.Tutorial
{
    public class TutorialEligibilityChecker : ITutorialEligibilityChecker
    {
        /// <summary>
        /// The number of level-unlocked bingo cities a new player may have. Having more than this
        /// means the player is not new.
        /// </summary>
        private const int InitialUnlockedCitiesCount = 1;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        private readonly IDynamicConfig _dynamicConfig;
        private readonly ICitiesRepository _citiesRepository;
        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        public TutorialEligibilityChecker(Func<int, ICityFacade> cityFacadeFactory, IDynamicConfig dynamicConfig, ICitiesRepository citiesRepository, ITutorialStepsRepository tutorialStepsRepository, IFtueInfoFacade ftueInfoFacade)
        {
            _cityFacadeFactory = cityFacadeFactory;
            _dynamicConfig = dynamicConfig;
            _citiesRepository = citiesRepository;
            _tutorialStepsRepository = tutorialStepsRepository;
            _ftueInfoFacade = ftueInfoFacade;
        }

        public bool IsMapTutorialCompleted(CityType type)
        {
            switch (type)
            {
                case CityType.Bingo:
                    // && binds tighter than ||, so this is true when the config disables the
                    // tutorial, or when NewLobbyBingo is completed and the pre-scripted FTUE round
                    // is no longer available.
                    return _dynamicConfig.Get<bool>("tutorial:disable_bingo_map_tutorial") || _tutorialStepsRepository.IsStepCompleted(TutorialStepId.NewLobbyBingo) && !_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.PreScriptedRound);
                case CityType.Slots:
                    return _dynamicConfig.Get<bool>("tutorial:disable_slots_map_tutorial") || _tutorialStepsRepository.IsStepCompleted(TutorialStepId.NewLobbySlots);
                default:
                    return false;
            }
        }

        public bool IsCityTutorialCompleted(CityType type)
        {
            switch (type)
            {
                case CityType.Bingo:
                    // Bingo reads the same disable key as the map tutorial but skips the FTUE
                    // check, so the city tutorial can count as completed before the map tutorial
                    // does.
                    return _dynamicConfig.Get<bool>("tutorial:disable_bingo_map_tutorial") || _tutorialStepsRepository.IsStepCompleted(TutorialStepId.NewLobbyBingo);
                case CityType.Slots:
                    return _dynamicConfig.Get<bool>("tutorial:disable_slot_city_tutorial") || _tutorialStepsRepository.IsStepCompleted(TutorialStepId.SlotTutorialStepId);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Counts bingo-type cities in the Bingo category that are unlocked by level, and returns
        /// false once the count passes InitialUnlockedCitiesCount. With zero or one such city it
        /// returns true. With three, it returns false while checking the second one.
        /// </summary>
        public bool IsNewUser()
        {
            int count = 0;
            foreach (CityModel city in _citiesRepository.List())
            {
                // Short-circuiting means the facade is created and count is incremented only for
                // cities that match both the type and the category.
                if (city.Type == CityType.Bingo && city.Category == CityCategory.Bingo && _cityFacadeFactory(city.Id).IsUnlockedByLevel && ++count > InitialUnlockedCitiesCount)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
