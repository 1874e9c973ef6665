/*
 * Builds a tutorial context from the FTUE facade. If the standalone tutorial step is unavailable
 * or no scripted round exists, it returns the shared Unavailable context. Otherwise it uses the
 * scripted round's id and marks a first entry when the welcome round step is still available.
 */
using BB.Features.Ftue.Infrastructure;

namespace BB.App.StandaloneTutorial.Infrastructure
{
    internal class StandaloneTutorialContextFactory : IStandaloneTutorialContextFactory
    {
        private readonly IFtueInfoFacade _ftueInfoFacade;
        
        public StandaloneTutorialContextFactory(IFtueInfoFacade ftueInfoFacade)
        {
            _ftueInfoFacade = ftueInfoFacade;
        }
        
        public StandaloneTutorialContext Create()
        {
            // The null check on ScriptedRound also protects the RoundId read below.
            if (!_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.StandaloneTutorial) || _ftueInfoFacade.StepsContext.ScriptedRound == null)
                return StandaloneTutorialContext.Unavailable;
            
            return new StandaloneTutorialContext(_ftueInfoFacade.StepsContext.ScriptedRound.RoundId,
                _ftueInfoFacade.IsStepAvailable(FtueTutorialStep.WelcomeRound));
        }
    }
}
