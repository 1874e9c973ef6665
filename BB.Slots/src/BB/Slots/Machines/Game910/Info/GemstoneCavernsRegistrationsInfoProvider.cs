/*
 * Adds the bottom panel color component to the framework components registered by the twin-bonus
 * base provider.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game910.Components.Framework;
using BB.Slots.Machines.TwinBonusGelatoMachines.Info;

namespace BB.Slots.Machines.Game910.Info
{
    // ReSharper disable once InconsistentNaming
    internal class GemstoneCavernsRegistrationsInfoProvider : TwinBonusGelatoMachinesRegistrationsInfoProvider
    {
        public GemstoneCavernsRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // This call runs first so the inherited components remain registered next to the color
            // component added below.
            base.ConfigureFrameworkComponents(registrar);

            registrar.Register<GemstoneCavernsBottomPanelColorComponent>(null);
        }
    }
}
