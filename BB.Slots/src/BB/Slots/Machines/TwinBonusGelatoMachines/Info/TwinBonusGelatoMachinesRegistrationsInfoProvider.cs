/*
 * Adjusts the default slot registrations for this machine family. It registers the paying-scatter
 * module and swaps the stock sound component for a machine-specific one. It also rewires services
 * so that reel stops use the hit animation behavior and the node priority config is the machine's
 * own.
 */
using BB.Slots.Common.Flow.Modules.Common.Config;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Common.Components.Framework;
using BB.Slots.Common.Reels.AnimationBehaviors;
using BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.Config;
using BB.Slots.Machines.TwinBonusGelatoMachines.Components.Framework;
using BB.Slots.Machines.TwinBonusGelatoMachines.Flow.Modules.GelatoPayingScatter.Components;

namespace BB.Slots.Machines.TwinBonusGelatoMachines.Info
{
    #pragma warning disable CS1591
    internal class TwinBonusGelatoMachinesRegistrationsInfoProvider : DefaultSlotRegistrationsInfoProvider
    {
        public TwinBonusGelatoMachinesRegistrationsInfoProvider(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers
        )
            : base(statesConfigurator, composers)
        {
        }

        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            registrar.RegisterModule<DefaultModuleRegistrator<GelatoPayingScatterModuleComponent>>();
        }

        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // Replace takes the stock sound component out of the framework components and puts the
            // machine's sound component in its place.
            registrar.Replace<
                    SlotSoundComponent,
                    TwinBonusGelatoMachinesSlotSoundComponent>();
        }

        protected override void ConfigureServices(SlotServiceRegistrar registrar)
        {
            // Previously registered reel stop behaviors are cleared before HitAnimationBehavior is
            // added, so the new behavior is not registered alongside them.
            registrar.UnregisterAll<IReelStopAnimationBehavior>();
            registrar.RegisterService<IReelStopAnimationBehavior, HitAnimationBehavior>();
            registrar.ReplaceService<INodesPriorityConfig, DefaultNodesPriorityConfig, TwinBonusGelatoMachinesNodesPriorityConfig>();
        }
    }
    #pragma warning restore CS1591
}
