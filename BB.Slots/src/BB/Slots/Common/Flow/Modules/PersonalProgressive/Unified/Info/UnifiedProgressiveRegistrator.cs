/*
 * Wires the unified personal progressive module into the slot setup: a loose component, factory
 * and builder services, one data repository, a framework component and two popup views. The
 * loose-component and service overrides call base first, so the defaults from
 * DefaultModuleRegistrator stay registered alongside the unified additions.
 * UnifiedProgressiveDataRepository is registered once under IUnifiedProgressiveDataProvider. The
 * same registration is also exposed as the personal progressive data provider, the spin and slot
 * data update collectors, the city collection data repository and the achievement manager. The
 * advance and reset nodes ask for both IUnifiedProgressiveDataProvider and
 * IPersonalProgressiveDataProvider, and that single registration serves both.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Views;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Info
{
    /// <summary>
    /// DefaultUnifiedProgressiveModuleComponent is passed to the base registrator as its module
    /// component type.
    /// </summary>
    internal class UnifiedProgressiveRegistrator : DefaultModuleRegistrator<DefaultUnifiedProgressiveModuleComponent>
    {
        public override void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
            base.RegisterLooseComponents(registrar);
            registrar.Register<UnifiedProgressiveComponent>();
        }
        
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            base.RegisterServices(registrar);
            registrar.RegisterService<IPersonalProgressiveLevelUpdateService, PersonalProgressiveLevelUpdateService>();

            // unified progressive
            registrar.RegisterService<IUnifiedProgressiveFactory<UnifiedProgressiveComponent>, UnifiedProgressiveFactory>();
            // Four view factories, one for each kind of progressive view: quest, label, widget and
            // shared widget.
            registrar.RegisterService<IUnifiedProgressiveQuestViewsFactory, UnifiedProgressiveQuestViewsFactory>();
            registrar.RegisterService<IUnifiedProgressiveLabelViewsFactory, UnifiedProgressiveLabelViewsFactory>();
            registrar.RegisterService<IUnifiedProgressiveWidgetViewsFactory, UnifiedProgressiveWidgetViewsFactory>();
            registrar.RegisterService<IUnifiedProgressiveSharedWidgetViewsFactory, UnifiedProgressiveSharedWidgetViewsFactory>();
            // One builder for each progressive phase: init, advance, update and reset.
            registrar.RegisterService<IUnifiedProgressiveInitBuilder, UnifiedProgressiveInitBuilder>();
            registrar.RegisterService<IUnifiedProgressiveAdvanceBuilder, UnifiedProgressiveAdvanceBuilder>();
            registrar.RegisterService<IUnifiedProgressiveUpdateBuilder, UnifiedProgressiveUpdateBuilder>();
            registrar.RegisterService<IUnifiedProgressiveResetBuilder, UnifiedProgressiveResetBuilder>();
            
            // city collection progressive
            registrar.RegisterService<IUnifiedProgressiveDataProvider, UnifiedProgressiveDataRepository>()
                     .As<IPersonalProgressiveDataProvider>()
                     .As<ISpinDataUpdateCollector>()
                     .As<ICityCollectionProgressDataRepository>()
                     .As<ICityCollectionAchievementManager>()
                     .As<ISlotDataUpdateCollector>();
        }

        public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            registrar.Register<CityRepositoryUpdateComponent>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IProgressiveJackpotRewardPopup, ProgressiveJackpotRewardPopup>();
            registrar.RegisterView<IProgressiveLevelUpdatedPopup, ProgressiveLevelUpdatedPopup>();
        }
    }
}
