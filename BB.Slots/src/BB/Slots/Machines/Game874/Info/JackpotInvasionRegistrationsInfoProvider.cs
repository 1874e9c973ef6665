/*
 * Sets up the machine's framework components. It keeps the registrations of the legacy progressive
 * base provider and adds one super-meter blink component.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game874.Components;
using BB.Slots.Machines.LegacyProgressiveMachines.Info;

namespace BB.Slots.Machines.Game874.Info
{
    //ReSharper disable once InconsistentNaming
    internal class JackpotInvasionRegistrationsInfoProvider : LegacyProgressiveMachinesRegistrationsInfoProvider
    {
        public JackpotInvasionRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // The base call runs first so the inherited framework components stay registered
            // alongside the blink component.
            base.ConfigureFrameworkComponents(registrar);
            registrar.Register<JackpotInvasionSuperMeterBlinkComponent>(null);
        }
    }
}
