/*
 * Decides whether the daily bonus tutorial runs: Ftue when the user is in the first-time flow and
 * the lobby daily bonus sub-step is still available, otherwise None.
 */
namespace BB.Features.DailyBonus
{
    using Ftue.Infrastructure;

    public class DailyBonusTutorialStateResolver : IDailyBonusTutorialStateResolver
    {
        private readonly IFtueInfoFacade _ftueInfoFacade;
        
        public DailyBonusTutorialStateResolver(IFtueInfoFacade ftueInfoFacade)
        {
            _ftueInfoFacade = ftueInfoFacade;
        }
        public DailyBonusTutorialState GetTutorialState()
        {  
            // With &&, the sub-step is not queried for users outside the first-time flow.
            return _ftueInfoFacade.IsFtueUser && _ftueInfoFacade.IsSubStepAvailable(FtueTutorialSubStep.LobbyDailyBonus) 
                    ? DailyBonusTutorialState.Ftue
                    : DailyBonusTutorialState.None; 
        }

    }
}
