/*
 * Builds the module and service registrations for legacy progressive machines on top of the
 * default slot registrations. It starts from the default module set and replaces the unified and
 * overlay personal progressive modules with the V1 and V2 ones. It also replaces the default node
 * priority config with LegacyProgressiveNodesPriorityConfig.
 */
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.CityProgress.Info;
using BB.Slots.Common.Flow.Modules.ExpandingWild.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Overlay.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V1.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Info;
using BB.Slots.Common.Flow.Modules.PickGame.Info;
using BB.Slots.Common.Flow.Modules.PickOption.Info;
using BB.Slots.Common.Flow.Modules.ProgressiveJackpot.Info;
using BB.Slots.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Machines.LegacyProgressiveMachines.Flow.Modules.Config;

namespace BB.Slots.Machines.LegacyProgressiveMachines.Info;

internal class LegacyProgressiveMachinesRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
{
    public LegacyProgressiveMachinesRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator, ISlotComponentRegistrarComposer[] composers) :
        base(statesConfigurator, composers)
    {
    }

    protected override void ConfigureModules(SlotModulesRegistrar registrar)
    {
        // Base registrations come first, so the unregister and register calls below act on the
        // default module set.
        base.ConfigureModules(registrar);

        registrar.UnregisterModule<UnifiedProgressiveRegistrator>();
        registrar.UnregisterModule<ProgressiveOverlayRegistrator>();
        registrar.RegisterModule<PersonalProgressiveV1Registrator>();
        registrar.RegisterModule<PersonalProgressiveV2Registrator>();
    }
    
    protected override void ConfigureServices(SlotServiceRegistrar registrar)
    {
        base.ConfigureServices(registrar);

        // Replaces the default layout with the legacy one, which holds the V1 and V2 personal
        // progressive nodes that the modules registered above provide.
        registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, LegacyProgressiveNodesPriorityConfig>();
    }
}
