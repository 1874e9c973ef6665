/*
 * Registration setup for locked-symbols machines. Each override calls the base configuration first
 * and then adds or swaps entries, so the base registrations stay in place except those replaced
 * here. It adds the locked-symbols module and replaces the apparatus factory component with its
 * locked-symbols counterpart. It also replaces the node-priority config and the reel, reels-engine
 * and apparatus factories.
 */
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Reels;
using BB.Slots.Common.Reels.LockedSymbols;
using BB.Slots.Machines.LockedSymbolsMachines.Components.Framework;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.Config;
using BB.Slots.Machines.LockedSymbolsMachines.Flow.Modules.LockedSymbols.Info;

namespace BB.Slots.Machines.LockedSymbolsMachines.Info;

#nullable enable

internal class LockedSymbolsRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
{
    public LockedSymbolsRegistrationsInfoProvider(
        ISlotStatesConfigurator statesConfigurator,
        ISlotComponentRegistrarComposer[] composers)
        : base(statesConfigurator, composers)
    {
    }
    
    protected override void ConfigureModules(SlotModulesRegistrar registrar)
    {
        base.ConfigureModules(registrar);
        registrar.RegisterModule<LockedSymbolsRegistrator>();
    }

    protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
    {
        base.ConfigureFrameworkComponents(registrar);
        registrar.Replace<ApparatusFactoryComponent, LockedSymbolsApparatusFactoryComponent>();
    }

    protected override void ConfigureServices(SlotServiceRegistrar registrar)
    {
        base.ConfigureServices(registrar);
        // Each ReplaceService names the interface, the default implementation being swapped out
        // and its replacement. This depends on base.ConfigureServices having run just above.
        registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, LockedSymbolsMachinesNodesPriorityConfig>();
        
        registrar.ReplaceService<IApparatusReelFactory, ApparatusReelFactory, LockedSymbolsApparatusReelFactory>();
        registrar.ReplaceService<IReelsEngineFactory, ReelsEngineFactory, LockedSymbolsReelsEngineFactory>();
        registrar.ReplaceService<IInternalApparatusFactory, InternalApparatusFactory, LockedSymbolsApparatusFactory>();
    }
}
