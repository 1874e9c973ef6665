/*
 * Builds the Game962 registrations on top of the defaults. It adds the wild-landing module
 * component and puts the game's own selection-game registrator in place of the default one. It
 * also puts PuppyLoveNodesPriorityConfig in place of the default priority config and registers the
 * wild-landing counter under its interface.
 */
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PickGame.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game962.Flow.Modules.Config;
using BB.Slots.Machines.Game962.Flow.Modules.PickGame.Info;
using BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Components;
using BB.Slots.Machines.Game962.Flow.Modules.WildLanding.Services;

namespace BB.Slots.Machines.Game962.Info
{
    internal class PuppyLoveRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public PuppyLoveRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers) : base(statesConfigurator, composers)
        {
        }
        
        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            // The base call comes first, so the added and replaced modules below act on the
            // default set.
            base.ConfigureModules(registrar);
            registrar.RegisterModule<DefaultModuleRegistrator<PuppyLoveWildLandingModuleComponent>>();
            registrar.ReplaceModule<DefaultSelectionGameRegistrator, PuppyLoveSelectionGameRegistrator>();
        }
        
        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            // As with modules, the defaults are registered before the priority config is replaced
            // and the counter service is added.
            base.ConfigureServices(registrar);
            registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, PuppyLoveNodesPriorityConfig>();
            registrar.RegisterService<IPuppyLoveWildLandingCounter, PuppyLoveWildLandingCounter>();
        }
    }
}
