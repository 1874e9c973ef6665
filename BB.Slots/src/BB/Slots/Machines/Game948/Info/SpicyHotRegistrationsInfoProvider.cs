/*
 * Swaps the default reel enumerator factory and apparatus reel factory for this machine's own
 * versions once the default services are registered.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Machines.Game948.Reels;

namespace BB.Slots.Machines.Game948.Info
{
    internal class SpicyHotRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public SpicyHotRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            // This runs first so the default reel factories are in place before ReplaceService
            // swaps them for the SpicyHot types below.
            base.ConfigureServices(registrar);
            registrar.ReplaceService<IReelEnumeratorFactory, ReelEnumeratorFactory, SpicyHotEnumeratorFactory>();
            registrar.ReplaceService<IApparatusReelFactory, ApparatusReelFactory, SpicyHotApparatusReelFactory>();
        }
    }
}
