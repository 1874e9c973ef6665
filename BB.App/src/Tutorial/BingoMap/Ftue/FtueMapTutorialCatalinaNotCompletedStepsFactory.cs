/*
 * Builds the two map tutorial steps for a player who has not completed the scripted round city: a
 * clickable continue-journey tooltip followed by a daily bonus step. It matches the completed-city
 * factory except for two things. The continue-journey tooltip index is 7, and every tooltip name
 * gets the "one_round_" prefix regardless of segment. The steps come from delegates, so daily
 * bonus readiness and the star count are read only when each delegate runs.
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
    internal class FtueMapTutorialCatalinaNotCompletedStepsFactory : FtueMapTutorialStepsFactoryBase
    {
        /// <summary>
        /// Tooltip indices for TooltipParams; only the continue-journey index differs from the
        /// completed-city factory, which uses 0.
        /// </summary>
        private const int ContinueJourneyTooltipId = 7;
        private const int FingerTooltipId = 2;
        private const int DailyBonusWithoutButtonTooltipId = 4;

        private readonly IDailyBonusFacade _dailyBonusFacade;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        private readonly IFtueAnalytics _ftueAnalytics;
        private readonly IFtueSettings _settings;
        private readonly IFtueInfoFacade _infoFacade;
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        private readonly GameSession _gameSession;

        public FtueMapTutorialCatalinaNotCompletedStepsFactory(
            ITutorialStepsRepository tutorialStepsRepository,
            IDailyBonusFacade dailyBonusFacade,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs,
            IFtueAnalytics ftueAnalytics,
            IFtueSettings settings,
            IFtueInfoFacade infoFacade,
            Func<int, GameSession, ICityFacade> cityFacadeFactory,
            GameSession gameSession) : base(tutorialStepsRepository)
        {
            _dailyBonusFacade = dailyBonusFacade;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
            _ftueAnalytics = ftueAnalytics;
            _settings = settings;
            _infoFacade = infoFacade;
            _cityFacadeFactory = cityFacadeFactory;
            _gameSession = gameSession;
        }

        protected override Func<ITutorialStep<IFtueMapTutorialStepsContext>>[] GetSteps()
        {
            // The impression callback looks up the star count of the scripted round city each time
            // it fires. The daily bonus entry is a method group, evaluated only when invoked.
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
            // Every segment gets the prefix; for example, base name X always becomes
            // "one_round_X".
            return "one_round_" + tooltipName;
        }

        private ITutorialStep<IFtueMapTutorialStepsContext> GetDailyBonusTutorialStep()
        {
            // If the bonus is not ready or the config is unavailable, an EmptyStep with the same
            // id takes the second position.
            if (!_dailyBonusFacade.DailyBonus.Ready || !_featuredSystemGameConfigs.DailyBonusConfig.IsAvailable)
                return new EmptyStep<IFtueMapTutorialStepsContext>(TutorialStepId.MapFtueWithWinCatalinaClickDailyBonus);

            // Tooltip index 4 is the daily bonus tooltip without a button and index 2 is the
            // finger; both names pass through the prefixing GetTooltipName.
            return new FtueDailyBonusWithEnteringStep(TutorialStepId.MapFtueWithWinCatalinaClickDailyBonus, GetTooltipName, 
                    new TooltipParams(DailyBonusWithoutButtonTooltipId), 
                    new TooltipParams(FingerTooltipId),
                    _featuredSystemGameConfigs)
                .WithAnalyticsAction(() => _ftueAnalytics.SendDailyBonusImpression(), () => _ftueAnalytics.SendDailyBonusClick(), () => _ftueAnalytics.SendDailyBonusClose());
        }

        private int GetStarsCount(int cityId)
        {
            // A city facade is built per call from the city id and the session. Cities that do not
            // support stars report 0.
            var cityFacade = _cityFacadeFactory(cityId, _gameSession);
            if (!cityFacade.SupportsStars)
                return 0;

            return (int) cityFacade.GetStarsProgressInfo().Stars;
        }
    }
}
