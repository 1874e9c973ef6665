/*
 * Builds the two map tutorial steps shown after the scripted round city was completed: a clickable
 * continue-journey tooltip, then a daily bonus step. Each step is produced by a delegate, so the
 * daily bonus readiness and the star count are read only when a delegate is invoked, not when the
 * array is built. Tooltip names come from the base factory and get a "one_round_" prefix for
 * segment A only. Analytics callbacks for impression, click and close are attached to the steps.
 */
using System;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.DailyBonus;
using BB.Features.FeaturedSystem;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Communication;
using BB.Features.City;
using BB.Features.Ftue.Models;
using BB.Features.Tutorial.Steps.Focus;
using BB.App.Tutorial.BingoMap.Ftue.Steps;

namespace BB.App.Tutorial.BingoMap.Ftue
{
    internal class FtueMapTutorialCatalinaCompletedStepsFactory : FtueMapTutorialStepsFactoryBase
    {
        /// <summary>
        /// Tooltip indices passed to TooltipParams; the steps also receive GetTooltipName, which
        /// turns an int index into a name.
        /// </summary>
        private const int ContinueJourneyTooltipId = 0;
        private const int FingerTooltipId = 2;
        private const int DailyBonusWithoutButtonTooltipId = 4;

        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly IFtueInfoFacade _infoFacade;
        private readonly IFtueSettings _settings;
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly GameSession _gameSession;

        public FtueMapTutorialCatalinaCompletedStepsFactory(
            ITutorialStepsRepository tutorialStepsRepository,
            IDailyBonusFacade dailyBonusFacade,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IFtueAnalytics ftueAnalytics,
            IFtueInfoFacade infoFacade,
            IFtueSettings settings,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            GameSession gameSession) : base(tutorialStepsRepository)
        {
            _dailyBonusFacade = dailyBonusFacade;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _ftueAnalytics = ftueAnalytics;
            _infoFacade = infoFacade;
            _settings = settings;
            _cityFacadeFactory = cityFacadeFactory;
            _gameSession = gameSession;
        }

        protected override Func<ITutorialStep<IFtueMapTutorialStepsContext>>[] GetSteps()
        {
            // The first delegate reports the segment and the star count of the scripted round city
            // on impression. The second is a method group, so GetDailyBonusTutorialStep runs only
            // when that delegate is called.
            return new Func<ITutorialStep<IFtueMapTutorialStepsContext>>[]
            {
                () => new FtueClickableTooltipFocusStep(TutorialStepId.MapFtueWithWinCatalinaClickContinueJourney, GetTooltipName, new TooltipParams(ContinueJourneyTooltipId))
                    .WithAnalyticsImpression(() => _ftueAnalytics.SendLobbyTooltipImpression(_infoFacade.Segment, GetStarsCount(_settings.ScriptedRoundCityId)))
                    .WithAnalyticsClick(() => _ftueAnalytics.SendLobbyTooltipClick(_infoFacade.Segment)),
                GetDailyBonusTutorialStep,
            };
        }

        protected override string GetTooltipName(int index)
        {
            var tooltipName = base.GetTooltipName(index);
            // Example: base name X becomes "one_round_X" for segment A, and stays X for any other
            // segment.
            if (_infoFacade.Segment == FtueSegment.A)
            {
                return "one_round_" + tooltipName;
            }

            return tooltipName;
        }

        private ITutorialStep<IFtueMapTutorialStepsContext> GetDailyBonusTutorialStep()
        {
            // When the daily bonus is not ready or its config is unavailable, an EmptyStep with
            // the same step id is returned, so the sequence keeps its second entry.
            if (!_dailyBonusFacade.DailyBonus.Ready || !_featuredSystemGameConfigs.DailyBonusConfig.IsAvailable)
                return new EmptyStep<IFtueMapTutorialStepsContext>(TutorialStepId.MapFtueWithWinCatalinaClickDailyBonus);

            // The daily bonus step gets two tooltips: index 4 for the daily bonus tooltip without
            // a button, and index 2 for the finger.
            return new FtueDailyBonusWithEnteringStep(TutorialStepId.MapFtueWithWinCatalinaClickDailyBonus, GetTooltipName, 
                new TooltipParams(DailyBonusWithoutButtonTooltipId), 
                new TooltipParams(FingerTooltipId), 
                _featuredSystemGameConfigs)
                .WithAnalyticsAction(() => _ftueAnalytics.SendDailyBonusImpression(), () => _ftueAnalytics.SendDailyBonusClick(), () => _ftueAnalytics.SendDailyBonusClose());
        }

        private int GetStarsCount(int cityId)
        {
                // A new city facade is built on every call, from the city id and the game session.
                var cityFacade = _cityFacadeFactory(cityId, _gameSession);
                // For a city without stars the count reported to analytics is 0.
                if (!cityFacade.SupportsStars)
                    return 0;

                return (int) cityFacade.GetStarsProgressInfo().Stars;
            }
    }
}
