/*
 * Registers a module's parts into separate registrars for module, framework and loose components,
 * views, services and states; state registration also receives a states configurator.
 */
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.Common.Info
{
	internal interface IModuleRegistrator
	{
		void RegisterModuleComponent(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar);
		void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar);
		void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar);
		void RegisterViews(SlotViewsRegistrar registrar);
		void RegisterServices(SlotServiceRegistrar registrar);
		void RegisterStates(SlotStatesRegistrar registrar, ISlotStatesConfigurator statesConfigurator);
	}
}
