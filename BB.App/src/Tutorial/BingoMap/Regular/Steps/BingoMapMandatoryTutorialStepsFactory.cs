/*
 * Builds the mandatory first-run tutorial for the bingo map as an ordered array of step factories.
 * Map scrolling is switched off at the start and back on near the end. Between those, the player
 * opens the starting city, waits for a bingo and then goes through a composite of tooltip steps
 * whose contents depend on which features are active. Each entry is a delegate, so steps and the
 * values they capture, such as section height or daily bonus readiness, are produced when the
 * delegate is invoked, not when GetSteps runs.
 */
using System;
using System.Collections.Generic;
using BB.App.Map;
using BB.App.Map.Sections;
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Steps;
using BB.Controllers;
using BB.Features.DailyBonus;
using BB.Features.FeaturedSystem;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.MapMilestones;
using BB.Features.Stars;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Utils;
using DynamicConfig;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public partial class BingoMapMandatoryTutorialStepsFactory : AbstractTutorialStepsFactory<IMapTutorialStepsContext>
    {
        public BingoMapMandatoryTutorialStepsFactory(
            ITutorialStepsRepository repository,
            IDynamicConfig config,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IDailyBonusFacade dailyBonusFacade,
            IMapSettings mapSettings,
            IStarsFeatureSettings starsSettings,
            IMapMilestoneFeatureSettings mapMilestoneSettings,
            IMapSectionsManager mapSectionsManager,
            IMapTutorialWorkflowManager mapTutorialWorkflowManager,
            INewXpIconStepFactory xpIconStepFactory,
            IOverlayFactory overlayFactory,
            IFtueInfoFacade ftueInfoFacade,
            IFtueAnalytics ftueAnalytics) : base(repository)
        {
            _config = config;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _dailyBonusFacade = dailyBonusFacade;
            _mapSettings = mapSettings;
            _starsSettings = starsSettings;
            _mapMilestoneSettings = mapMilestoneSettings;
            _mapSectionsManager = mapSectionsManager;
            _mapTutorialWorkflowManager = mapTutorialWorkflowManager;
            _xpIconStepFactory = xpIconStepFactory;
            _overlayFactory = overlayFactory;
            _ftueInfoFacade = ftueInfoFacade;
            _ftueAnalytics = ftueAnalytics;
        }

        /// <summary>
        /// Checked together with the facade's ready flag when choosing the daily bonus step.
        /// </summary>
        bool IsDailyBonusConfigAvailable => _featuredSystemGameConfigs.DailyBonusConfig.IsAvailable;

        protected override Func<ITutorialStep<IMapTutorialStepsContext>>[] GetSteps()
        {
            // The starting city id is read from dynamic config on every call and shared by the
            // open-city and focus steps below.
            var cityId = _config.Get<int>("tutorial:start_bingo_city_id");
            // Tooltip steps for the Bingo composite. The first three are always present and use
            // tooltip indices 0, 1 and 2 with the bingo map tooltip name factory.
            var steps = new List<Func<ITutorialStep<IMapTutorialStepsContext>>>()
                        {
                            () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(
                                TutorialStepId.Undefined,
                                0,
                                MapTutorialUtils.GetBingoMapTooltipName),
                            () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(
                                TutorialStepId.Undefined,
                                1,
                                MapTutorialUtils.GetBingoMapTooltipName),
                            () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                                TutorialStepId.Undefined,
                                MapTutorialUtils.GetBingoMapTooltipName,
                                new TooltipParams(2, true)),
                        };
            // Stars
            if (_starsSettings.IsFeatureActive)
            {
                // Tooltip 201 is added only while the stars feature is active.
                steps.Add(
                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                        TutorialStepId.Undefined,
                        MapTutorialUtils.GetBingoMapTooltipName,
                        new TooltipParams(201, true)));
            }

            // Milestones
            if (_mapMilestoneSettings.IsFeatureActive)
            {
                // Scrolls the map by 0.23 of a section height to reach the first milestone. With a
                // section height of 1000 this is 230, and the matching step after the milestone
                // tooltip scrolls by -230, so the map ends where it started.
                steps.Add(
                    () => new MapScrollStep(
                        _overlayFactory,
                        _mapSectionsManager,
                        _mapTutorialWorkflowManager,
                        _mapSectionsManager.SectionHeight * OffsetToFirstMapMilestone));

                steps.Add(
                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                        TutorialStepId.Undefined,
                        MapTutorialUtils.GetBingoMapTooltipName,
                        new TooltipParams(202, true)));
                
                // The negated offset undoes the scroll made before tooltip 202.
                steps.Add(
                    () => new MapScrollStep(
                        _overlayFactory,
                        _mapSectionsManager,
                        _mapTutorialWorkflowManager,
                        _mapSectionsManager.SectionHeight * -OffsetToFirstMapMilestone));
            }

            // Featured dock
            steps.Add(() => new WaitForFeaturedDockCollapsedPopupStep(_overlayFactory));
            
            
            // Tooltip 3 follows the featured dock wait and is added whatever features are active.
            steps.Add(
                () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                    TutorialStepId.Undefined,
                    MapTutorialUtils.GetBingoMapTooltipName,
                    new TooltipParams(3, true)));

            // Slots
            if (_mapSettings.SlotsMapEnabled)
            {
                // Tooltip 10 is included only when the slots map is enabled.
                steps.Add(
                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                        TutorialStepId.Undefined,
                        MapTutorialUtils.GetBingoMapTooltipName,
                        new TooltipParams(10, true)));
            }
            // The centred tooltip with index 4 closes the composite. With every optional feature
            // on, the list holds 11 steps, and with all of them off it holds 6.
            steps.Add(
                () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(
                    TutorialStepId.Undefined,
                    4,
                    MapTutorialUtils.GetBingoMapTooltipName));

            // The Bingo composite and the daily bonus entry sit between the disable and enable
            // scrolling steps, so scrolling stays off for the whole bingo walkthrough. The XP icon
            // factory comes after scrolling is switched back on.
            return new Func<ITutorialStep<IMapTutorialStepsContext>>[]
                   {
                       () => ToggleMapScrollingStep.Disable(TutorialStepId.Undefined),
                       () => new MapTutorialStartStep(),
                       () => new EmptyStep<IMapTutorialStepsContext>(TutorialStepId.WaitBingoButton),
                       () => GetImmediateOpenCityTutorialStep(cityId),
                       () => new FocusOnBingoTutorialStep(cityId),
                       () => new WaitForBingoStep(),
                       () => new CompositeStep<IMapTutorialStepsContext>(
                           TutorialStepId.Bingo,
                           BB.Utils.EnumerableExtensions.ToArray(steps, steps.Count)),
                       GetDailyBonusTutorialStep,
                       () => ToggleMapScrollingStep.Enable(TutorialStepId.Undefined),
                       _xpIconStepFactory.Create
                   };
        }

        /// <summary>
        /// Chooses the step when its factory delegate is invoked. If the bonus is not ready or its
        /// config is unavailable, an empty step with the same WaitDailyBonusButton id is returned,
        /// so the sequence has that id either way.
        /// </summary>
        private ITutorialStep<IMapTutorialStepsContext> GetDailyBonusTutorialStep()
        {
            if (!_dailyBonusFacade.DailyBonus.Ready || !IsDailyBonusConfigAvailable)
            {
                return new EmptyStep<IMapTutorialStepsContext>(TutorialStepId.WaitDailyBonusButton);
            }

            return
                new WaitForDailyBonusStep(
                    TutorialStepId.WaitDailyBonusButton,
                    _featuredSystemGameConfigs);
        }

        /// <summary>
        /// Fraction of one map section between the start position and the first milestone, used for
        /// both the outward and the return scroll.
        /// </summary>
        private const float OffsetToFirstMapMilestone = 0.23f;
        private readonly IDynamicConfig _config;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IMapSettings _mapSettings;
        private readonly IStarsFeatureSettings _starsSettings;
        private readonly IMapMilestoneFeatureSettings _mapMilestoneSettings;
        private readonly IMapSectionsManager _mapSectionsManager;
        private readonly IMapTutorialWorkflowManager _mapTutorialWorkflowManager;
        private readonly INewXpIconStepFactory _xpIconStepFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly IFtueAnalytics _ftueAnalytics;
    }
}
