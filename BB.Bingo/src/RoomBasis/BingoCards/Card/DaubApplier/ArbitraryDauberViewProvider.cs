/*
 * Loads custom dauber views keyed by a plain string, which the base provider receives unchanged as
 * the resource path for the view.
 */
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Features.Inventory;
using BB.Features.Resources;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    public class ArbitraryDauberViewProvider : ViewProviderBase<string, ICustomDauberView>, IArbitraryDauberViewProvider
    {
        public ArbitraryDauberViewProvider(ICreateResourceCommand createResourceCommand) : base(createResourceCommand)
        {
        }

        protected override string GetViewPath(string id) => id;
    }
}
