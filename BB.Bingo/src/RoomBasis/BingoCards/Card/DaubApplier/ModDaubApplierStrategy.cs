/*
 * Daub strategy for validly daubed cells that have no free-space mod. It asks the dauber view
 * factory for a view built from the cell's mods and the user's inventory dauber color, then scales
 * the view to the dauber size and sets its Color to that same color. A failed factory result is
 * returned untouched, so callers must check IsCompleted themselves.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Features.Communication;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal class ModDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly ICellDauberViewFactory _cellDauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;

        public ModDaubApplierStrategy(
            ICellDauberViewFactory cellDauberViewFactory,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _cellDauberViewFactory = cellDauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.DefaultMod;

        public bool IsStrategyApplicable(ICardCell cell)
        {
            // Even a cell with no mods qualifies, since Any over an empty list is false.
            return cell.IsValidDaubed && cell.Mods.Any(m => m.Type == BingoModifiers.FreeSpace) is false;
        }

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize)
        {
            var backgroundColor = GetDauberColor();
            var operationResult = await _cellDauberViewFactory.GetDauberViewAsync(cell.Mods, backgroundColor);
            // Scaling and coloring touch Result, so they run only on a completed operation.
            if (operationResult.IsCompleted)
            {
                ScaleDauberView(dauberSize, operationResult);
                operationResult.Result.Color = backgroundColor;
            }

            return operationResult;
        }

        /// <summary>
        /// Virtual so subclasses can change the scaling; the color assignment after it still runs.
        /// </summary>
        protected virtual void ScaleDauberView(Size dauberSize, OperationResult<ICustomDauberView> operationResult)
            => operationResult.Result.Scale(dauberSize);

        private Color GetDauberColor()
            => _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
    }
}
