/*
 * A dauber view provider keyed by FreeCellDauberViewProviderId, with no members of its own.
 */
using BB.Features.Infra;
using BB.Features.Inventory.CustomDaubers.Views;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public interface IFreeCellDauberViewProvider : IViewProvider<FreeCellDauberViewProviderId, ICustomDauberView>
    {
    }
}
