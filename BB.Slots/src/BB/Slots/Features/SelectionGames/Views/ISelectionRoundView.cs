/*
 * Extends the slot city view contract with a single read-only IsAttachable flag.
 */
using BB.Slots.Common.Views;

namespace BB.Slots.Features.SelectionGames.Views
{
    internal interface ISelectionRoundView : ISlotCityView
    {
        bool IsAttachable { get; }
    }
}
