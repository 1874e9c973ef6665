/*
 * Uses the legacy progressive machine registrations and adds one module whose component replaces
 * the scatter game processors.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game788.Components;
using BB.Slots.Machines.LegacyProgressiveMachines.Info;

namespace BB.Slots.Machines.Game788.Info
{
    internal class PenguinPartyRegistrationsInfoProvider : LegacyProgressiveMachinesRegistrationsInfoProvider
    {
        public PenguinPartyRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            base.ConfigureModules(registrar);
            // DefaultModuleRegistrator wraps the component, which only decides which processors to
            // replace; the module is added after the base modules.
            registrar.RegisterModule<DefaultModuleRegistrator<PenguinPartyModuleComponent>>();
        }
    }
}
