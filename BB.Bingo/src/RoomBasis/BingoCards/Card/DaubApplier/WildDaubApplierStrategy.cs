/*
 * Daub strategy for any cell with a WildDaub mod, whether or not it is validly daubed. It builds
 * the dauber view from that single mod and the user's dauber color, applies the color to the
 * background at the given size, and queues the cell text to hide once the view has loaded.
 */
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
    internal class WildDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly ICellDauberViewFactory _cellDauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;

        public WildDaubApplierStrategy(
            ICellDauberViewFactory cellDauberViewFactory,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _cellDauberViewFactory = cellDauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.WildDaub;

        public bool IsStrategyApplicable(ICardCell cell)
            => cell.Mods.Any(a => a.Type == BingoModifiers.WildDaub);

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize)
        {
            // If the cell has no WildDaub mod, as when this runs without IsStrategyApplicable
            // passing, a placeholder mod is built with the cell's index in the
            // WaitingForActivation state.
            var wildDaubMod = cell.Mods.FirstOrDefault(
                                  f => f.Type == BingoModifiers.WildDaub)
                              ?? new CellModModel(BingoModifiers.WildDaub, cell.Index, "", CellModState.WaitingForActivation);

            var backgroundColor = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
            // Only the wild mod is passed, so other mods on the cell do not shape the view.
            var operationResult = await _cellDauberViewFactory.GetDauberViewAsync(
                new[] { wildDaubMod },
                backgroundColor);

            if (operationResult.IsCompleted)
            {
                DaubApplierUtils.ApplyColorToBackground(operationResult.Result, backgroundColor, dauberSize);
                cell.View.QueueHideText();
            }

            return operationResult;
        }
    }
}
