/*
 * Picks and prepares the dauber view that marks a cell while minions are in play. Cells with a
 * wild-daub or free-space modifier get a view from the dauber factory, built from the cell's mods,
 * and have their text queued to hide. All other cells load the user's inventory dauber by its id.
 * In both paths a cancelled load is returned untouched, and a loaded view is coloured white and
 * scaled to the requested size.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.DaubApplier;
using BB.Features.Communication;
using BB.Features.Infra;
using BB.Features.Inventory.CustomDaubers.Views;
using Monosyne;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar {
    internal class MinionsDaubApplierStrategy : IDaubApplierStrategy {
        /// <summary>
        /// Opaque white, with all four channels at 255; passed to the factory and then set again on
        /// every view this strategy returns.
        /// </summary>
        private static readonly Color DefaultColor = new Color(255, 255, 255, 255);

        private readonly IDauberViewFactory _dauberViewFactory;
        private readonly IViewProvider<ICustomDauberView> _dauberViewProvider;
        private readonly GameSession _gameSession;

        public MinionsDaubApplierStrategy(IDauberViewFactory dauberViewFactory, IViewProvider<ICustomDauberView> dauberViewProvider, GameSession gameSession) {
            _dauberViewFactory = dauberViewFactory;
            _dauberViewProvider = dauberViewProvider;
            _gameSession = gameSession;
        }

        public DaubApplierStrategyPriority Priority => DaubApplierStrategyPriority.Minions;

        public bool IsStrategyApplicable(ICardCell cell) {
            // Accepts every cell, so whether this strategy is used rests on its Priority against
            // the other strategies.
            return true;
        }

        public async Task<Core.OperationResult<ICustomDauberView>> LoadDauberViewAsync(ICardCell cell, Size dauberSize) {
            Core.OperationResult<ICustomDauberView> result;
            if (cell.Mods.Any(a => a.Type == Room.Common.Mods.BingoModifiers.WildDaub) || cell.Mods.Any(a => a.Type == Room.Common.Mods.BingoModifiers.FreeSpace)) {
                result = await _dauberViewFactory.GetDauberViewAsync(cell.Mods, DefaultColor);
                if (result.IsCancelled) {
                    return result;
                }

                // Runs only after a load that was not cancelled, so a cancelled factory load
                // leaves the cell's text showing.
                cell.View.QueueHideText();
            } else {
                result = await _dauberViewProvider.GetAsync(_gameSession.UserInventory.DauberId);
                if (result.IsCancelled) {
                    return result;
                }
            }

            // Reached only by non-cancelled results from either path, so the inventory dauber is
            // also forced to white here.
            var view = result.Result;
            view.Color = DefaultColor;
            view.Scale(dauberSize);
            return result;
        }
    }
}
