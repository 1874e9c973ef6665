/*
 * Registers the base logic module component through the default registrator and adds the
 * slot-enter state as its only state.
 */
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;

namespace BB.Slots.Common.Flow.Modules.Common.Info
{
    internal class BaseLogicRegistrator : DefaultModuleRegistrator<BaseLogicModuleComponent>
    {
        public override void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
            registrar.RegisterState<States.SlotEnterState>();
        }
    }
}
