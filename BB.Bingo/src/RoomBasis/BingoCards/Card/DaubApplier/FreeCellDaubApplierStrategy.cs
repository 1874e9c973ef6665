/*
 * Daub strategy for cells that carry a FreeSpace modifier. It asks the dauber view factory for a
 * view built from that modifier and tints the view's background with the user's dauber color at
 * the given size. It then queues the cell's number text to be hidden, but only when a view was
 * obtained.
 */
using System;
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
    internal class FreeCellDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly ICellDauberViewFactory _cellDauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;
        
        public FreeCellDaubApplierStrategy(
            ICellDauberViewFactory cellDauberViewFactory,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _cellDauberViewFactory = cellDauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.FreeCell;

        public bool IsStrategyApplicable(ICardCell cell)
        {
            return cell.Mods.Any(a => a.Type == BingoModifiers.FreeSpace);
        }

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize)
        {
            // If the cell has no FreeSpace mod, a placeholder is built with the cell's index, an
            // empty value and WaitingForActivation state. This keeps the factory on its FreeSpace
            // branch.
            CellModModel freeSpaceMod =
                cell.Mods.FirstOrDefault(f => f.Type == BingoModifiers.FreeSpace)
                ?? new CellModModel(BingoModifiers.FreeSpace, cell.Index, String.Empty, CellModState.WaitingForActivation);

            Color backgroundColor = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
            
            // Passing only this one mod keeps the factory from picking a dauber from the cell's
            // other modifiers.
            OperationResult<ICustomDauberView> dauberResult = await _cellDauberViewFactory.GetDauberViewAsync(new[] { freeSpaceMod }, backgroundColor);

            // On failure nothing is tinted or hidden, and the unsuccessful result is returned
            // unchanged.
            if (dauberResult.IsCompleted)
            {
                DaubApplierUtils.ApplyColorToBackground(dauberResult.Result, backgroundColor, dauberSize);
                cell.View.QueueHideText();
            }


            return dauberResult;
        }
    }
}
