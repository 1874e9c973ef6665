/*
 * Builds a step list that holds exactly one delegate, and the step is only created when that
 * delegate runs. If the FTUE steps context has a finger target for first milestone cities, the
 * step is a city button step aimed at that city, using tooltip index 2. If there is no target, an
 * EmptyStep with the same id keeps the sequence the same length.
 */
using System;
using BB.App.Tutorial.BingoMap.Ftue.Steps;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.App.Tutorial.BingoMap.Ftue
{
	internal class FtueMapTutorialFirstMilestoneNotCompletedStepsFactory : FtueMapTutorialStepsFactoryBase
	{
		private const int FingerTooltipId = 2;
		private readonly IFtueInfoFacade _ftueInfoFacade;

		public FtueMapTutorialFirstMilestoneNotCompletedStepsFactory(ITutorialStepsRepository tutorialStepsRepository, IFtueInfoFacade ftueInfoFacade)
				: base(tutorialStepsRepository)
		{
			_ftueInfoFacade = ftueInfoFacade;
		}

		protected override Func<ITutorialStep<IFtueMapTutorialStepsContext>>[] GetSteps()
		{
			return new[]
			{
					(Func<ITutorialStep<IFtueMapTutorialStepsContext>>)GetFtueMilestoneCityButtonStep
			};
		}

		private ITutorialStep<IFtueMapTutorialStepsContext> GetFtueMilestoneCityButtonStep()
		{
			// A null finger means there is no city to point at, so the empty step is used.
			var finger = _ftueInfoFacade.StepsContext.FingerOnFirstMilestoneCities;
			return finger != null
					? new FtueMilestoneCityButtonStep(TutorialStepId.First, GetTooltipName, new TooltipParams(FingerTooltipId), finger.CityId)
					: new EmptyStep<IFtueMapTutorialStepsContext>(TutorialStepId.First);
		}
	}
}
