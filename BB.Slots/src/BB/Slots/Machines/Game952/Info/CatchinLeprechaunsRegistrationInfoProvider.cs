/*
 * Keeps the legacy progressive services and swaps the default personal progressive V2 overlay
 * animation strategy for this machine's own strategy.
 */
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game952.Services;
using BB.Slots.Machines.LegacyProgressiveMachines.Info;

namespace BB.Slots.Machines.Game952.Info
{
    internal class CatchinLeprechaunsRegistrationInfoProvider : LegacyProgressiveMachinesRegistrationsInfoProvider
    {
        public CatchinLeprechaunsRegistrationInfoProvider(ISlotStatesConfigurator statesConfigurator, ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }
        
        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            // This must run before the replacement so the default strategy is registered when
            // ReplaceService swaps it.
            base.ConfigureServices(registrar);

            registrar.ReplaceService<IPersonalProgressiveV2OverlayAnimationStrategy, PersonalProgressiveV2OverlayAnimationStrategy, CatchinLeprechaunsOverlayAnimationStrategy>();
        }
    }
}
