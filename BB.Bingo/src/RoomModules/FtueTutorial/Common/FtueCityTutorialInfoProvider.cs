/*
 * Reads the ftue_tutorial section of the city module data and decides which tutorial step applies.
 * The step is BuyCards when the info facade reports it as available, and None otherwise. IsActive
 * is derived from that step.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Tutorial.Steps;


namespace BB.Bingo.RoomModules.FtueTutorial.Common
{
    internal class FtueCityTutorialInfoProvider : IFtueCityTutorialInfoProvider, IModuleCollector
    {
        private readonly IFtueInfoCollector _infoCollector;
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public FtueCityTutorialInfoProvider(IFtueInfoCollector infoCollector, IFtueInfoFacade ftueInfoFacade)
        {
            _infoCollector = infoCollector;
            _ftueInfoFacade = ftueInfoFacade;
        }

        /// <summary>
        /// Depends only on CurrentStep, so it changes only when Collect resolves a new step.
        /// </summary>
        public bool IsActive => CurrentStep != FtueTutorialStep.None;

        public string Id => "ftue_tutorial";

        public ModuleType Type => ModuleType.PlugIn;

        public FtueTutorialStep CurrentStep { get; private set; }

        public CollectResult Collect(CityModuleDto data)
        {
            // CurrentStep is updated only when collection succeeds. If it fails, the value from
            // the previous call is kept.
            if (_infoCollector.TryCollect(data.ftue_tutorial))
            {
                CurrentStep = ResolveStep();
            }

            // Reports the module as active or inactive based on the step as it stands after this
            // call.
            return new CollectResult(Id, Type, IsActive);
        }

        private FtueTutorialStep ResolveStep()
        {
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.BuyCards))
            {
                return FtueTutorialStep.None;
            }

            return FtueTutorialStep.BuyCards;
        }
    }
}
