/*
 * Decides whether the standalone tutorial can run and, if so, builds its context from FTUE
 * progress. Create returns Unavailable when the feature is off or the last login type is not
 * supported. It also returns Unavailable when the scripted round step is unavailable or has no
 * data. Otherwise the context carries the scripted round id and whether the round summary step is
 * still available.
 */
using BB.Features.Communication;
using BB.Features.Ftue.Infrastructure;
using BB.Features.Settings;
using DynamicConfig;
using Ioc;

namespace BB.App.StandaloneRound.Infrastructure
{
    internal class StandaloneTutorialContextFactory : IStandaloneTutorialContextFactory
    {
        private readonly IStandaloneTutorialSettings _settings;
        private readonly IFtueInfoFacade _ftueInfoFacade;
        private readonly ApplicationSettings _applicationSettings;

        public StandaloneTutorialContextFactory(
            IStandaloneTutorialSettings settings,
            IFtueInfoFacade ftueInfoFacade,
            ApplicationSettings applicationSettings)
        {
            _settings = settings;
            _ftueInfoFacade = ftueInfoFacade;
            _applicationSettings = applicationSettings;
        }

        public StandaloneTutorialContext Create()
        {
            if (!_settings.Enabled)
            {
                return StandaloneTutorialContext.Unavailable;
            }

            // LastLoginType is read through Value here, so it must hold a login type by the time
            // Create is called.
            if (!_settings.IsLoginModeSupported(_applicationSettings.LastLoginType.Value))
            {
                return StandaloneTutorialContext.Unavailable;
            }

            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.ScriptedRound) || _ftueInfoFacade.StepsContext.ScriptedRound == null)
            {
                return StandaloneTutorialContext.Unavailable;
            }

            // ScriptedRound was checked for null just above, so the conditional access passes its
            // RoundId through.
            return new StandaloneTutorialContext(
                _ftueInfoFacade.StepsContext.ScriptedRound?.RoundId,
                _ftueInfoFacade.IsStepAvailable(FtueTutorialStep.RoundSummary));
        }
    }
}
