/*
 * Adds this machine's wild-reel cover and reveal animation to the shared wild-reels machine
 * registrations. The constructor passes its dependencies unchanged to the base provider. The
 * module override keeps the base modules and adds one wild-reels registrator that pairs the
 * vampire animation view with its component.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Components;
using BB.Slots.Machines.Game782.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Info;
using BB.Slots.Machines.WildReelsAnimationMachines.Info;

namespace BB.Slots.Machines.Game782.Info
{
    internal class TransylvaniaRegistrationsInfoProvider : WildReelsAnimaitonMachinesRegistrationsInfoProvider
    {
        public TransylvaniaRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            base.ConfigureModules(registrar);
            // Registered after the base call, so the base module set is configured before this
            // machine's vampire animation module is added.
            registrar.RegisterModule<WildReelsRegistrator<TransylvaniaVampireAnimationView, TransylvaniaVampireAnimationComponent>>();
        }
    }
}
