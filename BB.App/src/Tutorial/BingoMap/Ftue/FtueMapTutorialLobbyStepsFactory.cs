/*
 * Supplies the lobby part of the map walkthrough to FtueMapTutorialStepsFactoryBase as an ordered
 * array of step delegates. Each entry builds its step only when invoked. The tooltip step's
 * analytics report the star count of the scripted-round city, read through a city facade created
 * on each call. The daily bonus entry chooses its step from bonus readiness at the moment it is
 * invoked.
 */
using System;
using BB.App.Tutorial.BingoMap.Ftue.Steps;
using BB.Features.City;
using BB.Features.Communication;
using BB.Features.DailyBonus;
using BB.Features.Ftue.Analytics;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.App.Tutorial.BingoMap.Ftue
{
	/// <summary>
	/// Lobby step list: the continue-journey tooltip, then the daily bonus step.
	/// </summary>
	internal class FtueMapTutorialLobbyStepsFactory : FtueMapTutorialStepsFactoryBase
	{
		/// <summary>
		/// Ids wrapped in TooltipParams to pick tooltips; the daily bonus step takes two of them,
		/// id 4 and then the finger id 2.
		/// </summary>
		private const int ContinueJourneyTooltipId = 0;
		private const int FingerTooltipId = 2;
		private const int DailyBonusWithoutButtonTooltipId = 4;
		private readonly IDailyBonusFacade _dailyBonusFacade;
		private readonly IFtueAnalytics _ftueAnalytics;
		private readonly IFtueSettings _settings;
		/// <summary>
		/// Builds a city facade from a city id and session; GetStarsCount calls it with the
		/// settings' scripted-round city and the stored session.
		/// </summary>
		private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
		private readonly GameSession _gameSession;

		public FtueMapTutorialLobbyStepsFactory(ITutorialStepsRepository tutorialStepsRepository, IDailyBonusFacade dailyBonusFacade, IFtueAnalytics ftueAnalytics, IFtueSettings settings,
												Func<int, GameSession, ICityFacade> cityFacadeFactory, GameSession gameSession)
				: base(tutorialStepsRepository)
		{
			_dailyBonusFacade = dailyBonusFacade;
			_ftueAnalytics = ftueAnalytics;
			_settings = settings;
			_cityFacadeFactory = cityFacadeFactory;
			_gameSession = gameSession;
		}

		// FtueMap tutorial steps.
		protected override Func<ITutorialStep<IFtueMapTutorialStepsContext>>[] GetSteps()
		{
			// Delegates rather than instances delay construction, so the Ready check runs when the
			// step is created, not when this array is built.
			return new[]
			{
					(Func<ITutorialStep<IFtueMapTutorialStepsContext>>)(() => new FtueClickableTooltipFocusStep(TutorialStepId.FtueMilestoneCityButton, GetTooltipName, new TooltipParams(ContinueJourneyTooltipId))
							.WithAnalyticsImpression(() => _ftueAnalytics.SendLobbyTooltipImpression(GetStarsCount(_settings.ScriptedRoundCityId)))
							.WithAnalyticsClick(() => _ftueAnalytics.SendLobbyTooltipClick())),
					GetDailyBonusTutorialStep
			};
		}

		/// <summary>
		/// When the daily bonus is not ready an empty step stands in under the same id, so skipping
		/// and completion still find it.
		/// </summary>
		private ITutorialStep<IFtueMapTutorialStepsContext> GetDailyBonusTutorialStep()
		{
			if (!_dailyBonusFacade.DailyBonus.Ready)
			{
				return new EmptyStep<IFtueMapTutorialStepsContext>(TutorialStepId.FtueLobbyDailyBonus);
			}

			return new FtueDailyBonusWithEnteringStep(TutorialStepId.FtueLobbyDailyBonus, GetTooltipName, new TooltipParams(DailyBonusWithoutButtonTooltipId), new TooltipParams(FingerTooltipId))
					.WithAnalyticsAction(() => _ftueAnalytics.SendDailyBonusImpression(), () => _ftueAnalytics.SendDailyBonusClick(), () => _ftueAnalytics.SendDailyBonusClose());
		}

		private int GetStarsCount(int cityId)
		{
			var cityFacade = _cityFacadeFactory(cityId, _gameSession);
			// Cities without stars report 0 rather than calling the star progress API.
			return cityFacade.SupportsStars ? (int)cityFacade.GetStarsProgressInfo().Stars : 0;
		}
	}
}
