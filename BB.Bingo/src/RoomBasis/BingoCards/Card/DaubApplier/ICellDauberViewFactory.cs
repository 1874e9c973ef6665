/*
 * Builds custom dauber views asynchronously and wraps each in an OperationResult that callers
 * check for completion before they use the view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.Inventory.CustomDaubers.Views;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal interface ICellDauberViewFactory
    {
        /// <summary>
        /// Takes a cell's mods and the color the view is built with.
        /// </summary>
        Task<OperationResult<ICustomDauberView>> GetDauberViewAsync(
            ICollection<CellModModel> mods,
            Color dauberColor);
        Task<OperationResult<ICustomDauberView>> GetDauberViewAsync();
    }
}
