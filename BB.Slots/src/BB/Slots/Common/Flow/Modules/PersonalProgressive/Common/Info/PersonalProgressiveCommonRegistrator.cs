/*
 * Registers the parts that personal progressive features share: two progress views and a data
 * provider service. The component, framework, loose and state hooks stay empty.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Info
{
    internal class PersonalProgressiveCommonRegistrator : IModuleRegistrator
    {
        /// <summary>
        /// Registers no module component; the same holds for the framework, loose and state hooks
        /// below.
        /// </summary>
        public void RegisterModuleComponent(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        { }

        public void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        { }

        public void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        { }

        public void RegisterViews(SlotViewsRegistrar registrar)
        {
            // Maps each progress view interface to its implementation.
            registrar.RegisterView<IProgressBlinkView, ProgressBlinkView>();
            registrar.RegisterView<IProgressItemView, ProgressItemView>();
        }

        public void RegisterServices(SlotServiceRegistrar registrar)
        {
            // Binds the data provider interface to EmptyPersonalProgressiveDataProvider, the only
            // provider this registrator sets up.
            registrar.RegisterService<IPersonalProgressiveDataProvider, EmptyPersonalProgressiveDataProvider>();
        }

        public void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator)
        { }
    }
}
