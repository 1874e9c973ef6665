/*
 * Serves as a base for selection game registrators that only supply views and services. Subclasses
 * must implement those two abstract methods. The remaining four registration hooks are empty, so a
 * subclass registers no components or states unless it adds them itself.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Info;
using BB.Slots.Common.Networking.Dto.Machine;

namespace BB.Slots.Common.Flow.Modules.PickGame.Info
{
    internal abstract class AbstractSelectionGameRegistrator : IModuleRegistrator
    {
        public abstract void RegisterViews(SlotViewsRegistrar registrar);

        public abstract void RegisterServices(SlotServiceRegistrar registrar);

        /// <summary>
        /// Deliberately empty, like the three hooks below it.
        /// </summary>
        public void RegisterModuleComponent(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
        }

        public void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
        }

        public void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
        }

        public void RegisterStates(SlotStatesRegistrar registrar, StateMachine.Common.ISlotStatesConfigurator statesConfigurator)
        {
        }
    }
}
