/*
 * Default dauber-loading strategy that accepts every cell. It reads the user's dauber color from
 * the inventory and loads a view for the cell's mods through the view factory. On success it
 * scales and tints the view, then returns the same result to DaubApplier.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Features.Communication;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier
{
    internal class DefaultDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly IDauberViewFactory _dauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;

        public DefaultDaubApplierStrategy(IDauberViewFactory dauberViewFactory,
            IColorConverter colorConverter,
            GameSession gameSession)
        {
            _dauberViewFactory = dauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.Default;

        public bool IsStrategyApplicable(ICardCell cell)
        {
            return true;
        }

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize)
        {
            var dauberColor = GetDauberColor();
            var operation = await _dauberViewFactory.GetDauberViewAsync(cell.Mods, dauberColor);

            // An incomplete load is passed back untouched, so DaubApplier can move on to the next
            // strategy.
            if (operation.IsCompleted)
            {
                var view = operation.Result;
                DaubApplierUtils.ApplyColorToBackground(view, dauberColor, dauberSize);
            }

            return operation;
        }

        private Color GetDauberColor()
        {
            // The color is converted on every call, so a color changed in the inventory shows up
            // on the next load.
            var color = _gameSession.UserInventory.DauberColor;
            return _colorConverter.ToColor(color);
        }
    }
}
