/*
 * Wires the V2 personal progressive module into a slot through the registrars passed in.
 * RegisterServices swaps the shared data provider for the V2 repository and adds level-update and
 * overlay-animation services. RegisterFrameworkComponents adds the jackpot-win and city-repository
 * update components, and RegisterViews maps the two popup interfaces to their concrete popups.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Components;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Views;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Info
{
    /// <summary>
    /// The generic argument ties this registrator to PersonalProgressiveV2ModuleComponent; all
    /// three overrides only register types and do no other work.
    /// </summary>
    internal class PersonalProgressiveV2Registrator : DefaultModuleRegistrator<PersonalProgressiveV2ModuleComponent>
    {
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            // The shared provider is unregistered first so that the V2 repository becomes the
            // single implementation behind IPersonalProgressiveDataProvider.
            registrar.UnregisterService<IPersonalProgressiveDataProvider>();
            
            // One repository instance serves all of these interfaces, so progress, city collection
            // and update collectors see the same state.
            registrar.RegisterService<IPersonalProgressiveV2DataRepository, PersonalProgressiveV2DataRepository>()
                .As<IPersonalProgressiveDataProvider>()
                .As<ICityCollectionProgressDataRepository>()
                .As<Modules.Common.Services.ISpinDataUpdateCollector>()
                .As<Modules.Common.Services.ISlotDataUpdateCollector>();
            // Each of these services is registered under its own interface, separate from the
            // shared repository instance above.
            registrar.RegisterService<IPersonalProgressiveLevelUpdateService, PersonalProgressiveLevelUpdateService>();
            registrar.RegisterService<IPersonalProgressiveV2OverlayAnimationStrategy, PersonalProgressiveV2OverlayAnimationStrategy>();
        }

        public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // Components are registered by concrete type alone, with no interface mapping.
            registrar.Register<ProgressiveJackpotWinHandlerComponent>();
            registrar.Register<CityRepositoryUpdateComponent>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            // Code that resolves either popup interface gets the V2 popup class paired with it
            // here.
            registrar.RegisterView<IProgressiveJackpotRewardPopup, ProgressiveJackpotRewardPopup>();
            registrar.RegisterView<IProgressiveLevelUpdatedPopup, ProgressiveLevelUpdatedPopup>();
        }
    }
}
