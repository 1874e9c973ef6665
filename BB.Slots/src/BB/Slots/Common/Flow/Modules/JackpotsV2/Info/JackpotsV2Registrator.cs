/*
 * Registers the jackpot module's services, its framework win-handler component and its popup view,
 * with JackpotsV2ModuleComponent as the module component.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Components;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Services;
using BB.Slots.Common.Flow.Modules.JackpotsV2.Views;
using BB.Slots.Common.Info;
using BB.Slots.Common.Views.Wrappers;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Info
{
	internal class JackpotsV2Registrator : DefaultModuleRegistrator<JackpotsV2ModuleComponent>
	{
		public override void RegisterServices(SlotServiceRegistrar registrar)
		{
			// The data storage is also exposed as a spin data update collector and a slot data
			// update collector, so it can be resolved through either of those interfaces as well
			// as its own.
			registrar.RegisterService<IJackpotsV2DataStorage, JackpotsV2DataStorage>().As<BB.Slots.Common.Flow.Modules.Common.Services.ISpinDataUpdateCollector>()
				.As<BB.Slots.Common.Flow.Modules.Common.Services.ISlotDataUpdateCollector>();
			registrar.RegisterService<IJackpotsV2TooltipTextService, JackpotsV2TootltipTextService>();
			// Adds the tooltip text wrapper to the set of scene node wrappers.
			registrar.RegisterService<ISlotSceneNodesWrapper, JackpotsV2TooltipTextWrapperNode>();
		}

		public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
		{
			registrar.Register<JackpotsV2WinHandlerComponent>();
		}

		public override void RegisterViews(SlotViewsRegistrar registrar)
		{
			registrar.RegisterView<IJackpotsV2RewardPopup, JackpotsV2RewardPopup>();
		}
	}
}
