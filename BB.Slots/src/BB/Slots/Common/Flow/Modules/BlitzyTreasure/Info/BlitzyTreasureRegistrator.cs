/*
 * Registers the chest feature with the slot by overriding four registration hooks of its base
 * registrator, each handing types to one kind of registrar: framework components, loose
 * components, views and services. Views and services are registered as interface-to-implementation
 * pairs, so code that asks for the interface receives the feature's own type.
 */
using BB.Features.Inventory.Popups.Collections;
using BB.Features.Inventory.Popups.Collections.Views;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.BigWinPopup.Services;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Components;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Data;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services;
using BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views;
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Info;

#pragma warning disable 0649

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Info
{
    /// <summary>
    /// Wires the chest feature's components, views and services into the slot.
    /// </summary>
    internal class BlitzyTreasureRegistrator : DefaultModuleRegistrator<BlitzyTreasureModuleComponent>
    {
        public override void RegisterFrameworkComponents(SlotComponentsRegistrar<FrameworkSlotComponentBase> registrar)
        {
            // The chest animation component goes to the framework registrar, while the summary
            // popup component below goes to the loose one.
            registrar.Register<BlitzyTreasureChestAnimationComponent>();
        }

        public override void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
            registrar.Register<BlitzyTreasureSummaryPopupComponent>();
        }

        /// <summary>
        /// Each pair maps a view interface to the concrete view built for it.
        /// </summary>
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IBlitzyTreasureSummaryPopup, BlitzyTreasureSummaryPopup>();
            registrar.RegisterView<IBlitzyTreasureCompleteCollectionPopup, BlitzyTreasureCollectionCompletePopup>();
            registrar.RegisterView<IBlitzyTreasureConvertDuplicatesPopup, BlitzyTreasureConvertDuplicatesPopup>();
            registrar.RegisterView<IBlitzyTreasureConvertDuplicatesAnimation, BlitzyTreasureConvertDuplicatesAnimation>();
            // The namespace-qualified names tie this pair to the feature's own Views namespace
            // rather than to any like-named type from the other imported namespaces.
            registrar.RegisterView<Modules.BlitzyTreasure.Views.IBlitzyTreasureRewardItem, Modules.BlitzyTreasure.Views.BlitzyTreasureRewardItem>();
            registrar.RegisterView<IBlitzyTreasurePrizeView, BlitzyTreasurePrizeView>();
            registrar.RegisterView<IBlitzyTreasureChestAnimationView, BlitzyTreasureChestAnimationView>();
        }
        
        public override void RegisterServices(SlotServiceRegistrar registrar)
        {
            registrar.RegisterService<IBlitzyTreasureCollectionTableBuilder, BlitzyTreasureCollectionTableBuilder>();

            // The feature supplies its own big win decorator and win meter aggregator in place of
            // the default ones.
            registrar.RegisterService<IBigWinPopupDecorator, BlitzyTreasureBigWinPopupDecorator>();
            // The wrapper routes payline wins to the chest roll-up whenever the chest is shown.
            registrar.RegisterService<IWinMeterAggregator, BlitzyTreasureWinMeterAggregatorWrapper>();
            // Like the other services, this is registered as an interface and implementation pair,
            // so the duplicates converter is opened through its interface.
            registrar.RegisterService<IOpenBlitzyTreasureDuplicatesConverterCommand, OpenBlitzyTreasureDuplicatesConverterCommand>();
        }
    }
}
