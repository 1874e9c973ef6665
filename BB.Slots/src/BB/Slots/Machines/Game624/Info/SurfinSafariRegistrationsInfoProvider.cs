/*
 * Keeps the default slot registrations and swaps in this machine's reel enumerator factory, which
 * fills correction positions with randomly chosen plain symbols.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Machines.Game624.Reels;

namespace BB.Slots.Machines.Game624.Info
{
    internal class SurfinSafariRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public SurfinSafariRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            base.ConfigureServices(registrar);
            // The generic arguments name the service interface, the implementation to replace and
            // its replacement; the call comes after the base setup it changes.
            registrar.ReplaceService<IReelEnumeratorFactory, ReelEnumeratorFactory, SurfinSafariEnumeratorFactory>();
        }
    }
}
