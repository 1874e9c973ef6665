/*
 * An IDaubApplierStrategy for cells pressed with the DaubAndFill initiator. It loads the dauber
 * view for the cell's mods in the colour the session's inventory holds, and paints the view's
 * background that colour at the requested size.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.Communication;
using BB.Features.Inventory.CustomDaubers.Views;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar
{
    /// <summary>
    /// Daubs the cells that a completed daub-and-fill bar daubs (pressed by the DaubAndFill
    /// initiator) with the player's dauber in the player's colour, ahead of the default strategy.
    /// </summary>
    internal class DaubAndFillDaubApplierStrategy : IDaubApplierStrategy
    {
        private readonly IDauberViewFactory _dauberViewFactory;
        private readonly IColorConverter _colorConverter;
        private readonly GameSession _gameSession;

        public DaubAndFillDaubApplierStrategy(IDauberViewFactory dauberViewFactory, IColorConverter colorConverter, GameSession gameSession)
        {
            _dauberViewFactory = dauberViewFactory;
            _colorConverter = colorConverter;
            _gameSession = gameSession;
        }

        /// <summary>
        /// This priority decides where the strategy ranks among the other daub applier strategies.
        /// </summary>
        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.DaubAndFill;

        public bool IsStrategyApplicable(ICardCell cell) => cell.PressInitiator == CellPressInitiator.DaubAndFill;

        public async Task<OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize)
        {
            // The colour comes from the inventory's DauberColor, converted once, and is used for
            // both the dauber load and the background.
            var dauberColor = _colorConverter.ToColor(_gameSession.UserInventory.DauberColor);
            var operation = await _dauberViewFactory.GetDauberViewAsync(cell.Mods, dauberColor);
            // Only a completed load is coloured; any other outcome is returned exactly as the
            // factory gave it.
            if (operation.IsCompleted)
            {
                DaubApplierUtils.ApplyColorToBackground(operation.Result, dauberColor, dauberSize);
            }

            return operation;
        }
    }
}
