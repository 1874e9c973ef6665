/*
 * Decides which trigger applies to the powerup tutorial by checking tutorial steps in a fixed
 * priority.
 */
using BB.Features.Ftue.Infrastructure;

namespace BB.Features.Ftue.PowerupStore
{
    internal class FtuePowerupTriggerResolver : IFtuePowerupTriggerResolver
    {
        private readonly IFtueInfoFacade _ftueInfoFacade;

        public FtuePowerupTriggerResolver(IFtueInfoFacade ftueInfoFacade)
        {
            _ftueInfoFacade = ftueInfoFacade;
        }

        public FtuePowerupTrigger GePowerupTrigger()
        {
            // The first available step wins, in this order: level, single daub, double daub. For
            // example, if both daub steps are available, SingleDaub is returned. When none is
            // available, the result falls back to OpenPuStore.
            if (_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.PowerupWidgetByLevel))
            {
                return FtuePowerupTrigger.Level;
            }

            if (_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.PowerupWidgetBySingleDaub))
            {
                return FtuePowerupTrigger.SingleDaub;
            }

            if (_ftueInfoFacade.IsStepAvailable(FtueTutorialStep.PowerupWidgetByDoubleDaub))
            {
                return FtuePowerupTrigger.DoubleDaub;
            }

            return FtuePowerupTrigger.OpenPuStore;
        }
    }
}
