/*
 * Registers the transferring-symbols module component and binds ITransferringSymbolView to
 * TransferringSymbolView, which lets the node create that view by interface.
 */
using BB.Slots.Common.Flow.Modules.Common.Info;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Components;
using BB.Slots.Common.Flow.Modules.TransferringSymbols.Views;
using BB.Slots.Common.Info;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Info
{
    internal class TransferringSymbolsRegistrator : DefaultModuleRegistrator<TransferringSymbolsModuleComponent>
    {
        public override void RegisterViews(SlotViewsRegistrar registrar)
        {
            registrar.RegisterView<ITransferringSymbolView, TransferringSymbolView>();
        }
    }
}
