/*
 * Builds a dauber view from a collection of cell mods and a dauber color, asynchronously, with the
 * outcome wrapped in an operation result.
 */
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.Inventory.CustomDaubers.Views;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;

internal interface IDauberViewFactory {
    Task<OperationResult<ICustomDauberView>> GetDauberViewAsync(ICollection<CellModModel> mods, Color dauberColor);
}
