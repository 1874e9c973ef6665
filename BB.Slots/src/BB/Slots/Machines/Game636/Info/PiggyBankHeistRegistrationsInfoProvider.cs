/*
 * Adds this machine's wild-reel cover and reveal animation to the shared wild-reels machine
 * registrations. The constructor passes its dependencies unchanged to the base provider. The
 * module override keeps the base modules and adds one wild-reels registrator that pairs the doors
 * animation view with the component that places its nodes.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Components;
using BB.Slots.Machines.Game636.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Info;
using BB.Slots.Machines.WildReelsAnimationMachines.Info;

namespace BB.Slots.Machines.Game636.Info
{
    internal class PiggyBankHeistRegistrationsInfoProvider : WildReelsAnimaitonMachinesRegistrationsInfoProvider
    {
        public PiggyBankHeistRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            base.ConfigureModules(registrar);
            // Registered after the base call, so the base module set is configured before this
            // machine's doors animation module is added.
            registrar.RegisterModule<WildReelsRegistrator<PiggyBankHeistDoorsAnimationView, PiggyBankHeistDoorsAnimationComponent>>();
        }
    }
}
