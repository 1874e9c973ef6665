/*
 * Builds on the legacy progressive registrations for machines that show the wild reels animation.
 * It keeps all of the base class's services, then swaps the legacy progressive node priority
 * config for WildReelsAnimationNodesPriorityConfig, which places the wild reels animation nodes in
 * the spin flow. Concrete machines derive from this abstract class.
 */
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.Config;

namespace BB.Slots.Machines.WildReelsAnimationMachines.Info
{
    #pragma warning disable CS1591
    internal abstract class WildReelsAnimaitonMachinesRegistrationsInfoProvider : LegacyProgressiveMachines.Info.LegacyProgressiveMachinesRegistrationsInfoProvider
    {
        protected WildReelsAnimaitonMachinesRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers
        ) :
            base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            // The base services are registered first, so the legacy progressive priority config
            // exists by the time it is replaced below.
            base.ConfigureServices(registrar);
            registrar.ReplaceService<
                INodesPriorityConfig,
                LegacyProgressiveMachines.Flow.Modules.Config.LegacyProgressiveNodesPriorityConfig,
                WildReelsAnimationNodesPriorityConfig>();
        }
    }
    #pragma warning restore CS1591
}
