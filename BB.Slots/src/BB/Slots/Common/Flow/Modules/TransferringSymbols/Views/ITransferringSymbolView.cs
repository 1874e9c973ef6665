/*
 * A slot city view that builds the transfer interval action for a given start vector and end
 * vector.
 */
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Actions.Interval;

namespace BB.Slots.Common.Flow.Modules.TransferringSymbols.Views
{
    public interface ITransferringSymbolView : ISlotCityView
    {
        AbstractIntervalAction GetTransferAction(Vector2D start, Vector2D end);
    }
}
