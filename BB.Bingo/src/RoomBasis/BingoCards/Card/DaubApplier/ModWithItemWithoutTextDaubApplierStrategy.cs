/*
 * Daub strategy for validly daubed cells carrying at least one modifier from the list it was
 * constructed with. It loads a dauber view from the cell's full mod list and the user's dauber
 * color, applies that color to the view's background at the dauber size, and queues the cell's
 * text to hide. On a failed result the cell text is left alone and the result is returned as is.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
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
    internal class ModWithItemWithoutTextDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly IReadOnlyList<BingoModifiers> _modifiers;
        private readonly ICellDauberViewFactory _cellDauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;

        public ModWithItemWithoutTextDaubApplierStrategy(
            IReadOnlyList<BingoModifiers> modifiers,
            ICellDauberViewFactory cellDauberViewFactory,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _modifiers = modifiers;
            _cellDauberViewFactory = cellDauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.CustomMod;

        public bool IsStrategyApplicable(ICardCell cell)
        {
            // A cell matches if any of its mods is in the list; an empty list matches no cell.
            var isCellContainMod = cell.Mods.Any(m => _modifiers.Contains(m.Type));
            return cell.IsValidDaubed && isCellContainMod;
        }

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(
            ICardCell cell,
            Size dauberSize)
        {
            var backgroundColor = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
            // All of the cell's mods go to the factory, not only the ones that matched.
            var operationResult = await _cellDauberViewFactory.GetDauberViewAsync(cell.Mods, backgroundColor);
            if (operationResult.IsCompleted)
            {
                DaubApplierUtils.ApplyColorToBackground(operationResult.Result, backgroundColor, dauberSize);
                cell.View.QueueHideText();
            }

            return operationResult;
        }
    }
}
