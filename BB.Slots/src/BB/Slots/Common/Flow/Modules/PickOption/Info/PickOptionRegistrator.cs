/*
 * Registers the pick-option module with the slot: PickOptionModuleComponent as the module through
 * the base registrator, PickOptionGameComponent as the loose component the module creates for each
 * round, and PickOptionView as the view resolved for IPickOptionView.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.PickOption.Components;
using BB.Slots.Common.Flow.Modules.PickOption.Nodes;
using BB.Slots.Common.Flow.Modules.PickOption.Processors;
using BB.Slots.Common.Flow.Modules.PickOption.Views;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.PickOption.Info
{
    internal class PickOptionRegistrator : DefaultModuleRegistrator<PickOptionModuleComponent>
    {
        public override void RegisterLooseComponents(SlotComponentsRegistrar<LooseSlotComponentBase> registrar)
        {
            registrar.Register<PickOptionGameComponent>();
        }

        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<IPickOptionView, PickOptionView>();
        }
    }
}
