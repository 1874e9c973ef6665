/*
 * Adds the Game970 registrations on top of the defaults. These are the Blitzy Treasure module and
 * a wild-reels module built from the doors animation view and component.
 * AgentBaconNodesPriorityConfig takes the place of the default priority config. The progressive
 * reset component is added as a framework component, and the Blitzy Treasure info panel is
 * registered as the custom bottom UI panel view.
 */
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Info;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views;
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views;
using BB.Slots.Common.Views.Bottom.V2;
using BB.Slots.Machines.Game970.Components;
using BB.Slots.Machines.Game970.Flow.Modules.Config;
using BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Components;
using BB.Slots.Machines.Game970.Flow.Modules.WildReelsAnimation.Views;
using BB.Slots.Machines.WildReelsAnimationMachines.Flow.Modules.WildReelsAnimation.Info;

namespace BB.Slots.Machines.Game970.Info
{
    internal class AgentBaconRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public AgentBaconRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers) : base(statesConfigurator, composers)
        {
        }
        
        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            base.ConfigureModules(registrar);
            registrar.RegisterModule<BlitzyTreasureRegistrator>();
            // The generic arguments pair the doors view with the component that attaches its
            // nodes, so the two types are registered together.
            registrar.RegisterModule<WildReelsRegistrator<AgentBaconDoorsAnimationView, AgentBaconDoorsAnimationComponent>>();
        }

        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            base.ConfigureServices(registrar);
            // This replacement is what puts the Game970 node order in place of the default one for
            // this machine.
            registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, AgentBaconNodesPriorityConfig>();
        }

        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            base.ConfigureFrameworkComponents(registrar);
            registrar.Register<AgentBaconProgressiveResetComponent>();
        }

        protected override void ConfigureSlotViews(SlotViewsRegistrar registrar)
        {
            base.ConfigureSlotViews(registrar);
            // The Blitzy Treasure panel is registered against the custom bottom UI V2 info panel
            // interface.
            registrar.RegisterView<ICustomBottomUiV2InfoPanelView, BlitzyTreasureInfoPanelView>();
        }
    }
}
