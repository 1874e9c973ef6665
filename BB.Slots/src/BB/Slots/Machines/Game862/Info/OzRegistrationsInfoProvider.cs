using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;
using BB.Slots.Machines.Game862.Components;
using BB.Slots.Machines.LegacyProgressiveMachines.Info;

namespace BB.Slots.Machines.Game862.Info
{
    internal class OzRegistrationsInfoProvider : LegacyProgressiveMachinesRegistrationsInfoProvider
    {
        public OzRegistrationsInfoProvider(ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
            : base(statesConfigurator, composers)
        {
        }

        /// <summary>
        /// The base modules are kept, since the Oz machine also runs the default pick game handling
        /// and then a base game with extra responses.
        /// </summary>
        protected override void ConfigureModules(SlotModulesRegistrar registrar)
        {
            // executing the default pick game module handling,
            // because after pick game on OZ machine it's expected to launch a base game with additional responses handling
            base.ConfigureModules(registrar);
            
            // Added after the base modules so the Oz module also receives pick game events.
            registrar.RegisterModule<DefaultModuleRegistrator<OzPickGameModuleComponent>>();
        }
        
        protected override void ConfigureFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            base.ConfigureFrameworkComponents(registrar);
            
            registrar.Register<OzProgressivePopupComponent>(null);
        }
    }
}
