/*
 * Declares a dauber source. It says whether it applies to a cell and loads a dauber view of a
 * given size for that cell, returning an operation result rather than a bare view.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Features.Inventory.CustomDaubers.Views;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;

public interface IDaubApplierStrategy {
    DaubApplierStrategyPriority Priority { get; }

    bool IsStrategyApplicable(ICardCell cell);
    Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize);
}
