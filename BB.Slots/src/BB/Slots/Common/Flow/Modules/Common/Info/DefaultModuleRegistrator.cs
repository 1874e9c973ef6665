/*
 * Default module registrator. It registers the module component given as the type argument and
 * leaves every other hook empty, so a subclass overrides only the hooks its module needs.
 */
using BB.Slots.Common.Flow.Modules.Common.Components;
using BB.Slots.Common.Info;
using BB.Slots.Common.Flow.StateMachine.Common;

namespace BB.Slots.Common.Flow.Modules.Common.Info
{
    internal class DefaultModuleRegistrator<TModule> : IModuleRegistrator
        where TModule : ModuleComponentBase
    {
        /// <summary>
        /// This method is virtual, so a subclass that overrides it without calling the base will
        /// not register TModule.
        /// </summary>
        public virtual void RegisterModuleComponent(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            registrar.Register<TModule>();
        }

        public virtual void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
        }

        public virtual void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
        }

        public virtual void RegisterViews(SlotViewsRegistrar registrar)
        {
        }

        public virtual void RegisterServices(SlotServiceRegistrar registrar)
        {
        }

        public virtual void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        {
        }
    }
}
