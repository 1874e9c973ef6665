/*
 * Builds the pick managers for the Gems mini game from view buttons. The purchase manager passes 1
 * as its first argument and gets the close button plus one entry per card. The scratch manager
 * passes the tile count and gets every tile button, numbered from 0 in list order.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Managers.Picks;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public class GemsCardsPickManagerFactory : IGemsCardsPickManagerFactory
    {
        public IMultiItemsPickManager CreatePurchasePickManager(
            IGemsCardsMiniGameView gemsCardsMiniGameView,
            IReadOnlyList<IGemsCardComponent> gemsCardComponents)
        {
            // The close button takes index 0 and each card uses its CardNumber, so a card numbered
            // 0 would share the close button's index.
            return new MultiItemsPickManager(
                1,
                MapButtonsToItemSelection(gemsCardsMiniGameView, gemsCardComponents).ToList());
        }

        public IMultiItemsPickManager CreateScratchPickManager(IGemsCardsTilesView tilesView)
        {
            var totalCount = tilesView.TilesButtons.Count;
            // The lambda captures index and increments it as the sequence is enumerated, so three
            // tile buttons get indexes 0, 1 and 2.
            var index = 0;
            return new MultiItemsPickManager(
                totalCount,
                tilesView.TilesButtons.Select(button => new ItemSelection(index++, button)).ToArray(totalCount));
        }

        private static IEnumerable<ItemSelection> MapButtonsToItemSelection(IGemsCardsMiniGameView view,
            IReadOnlyList<IGemsCardComponent> gemsCardComponents)
        {
            // Items are yielded lazily and enumerated once by ToList in CreatePurchasePickManager.
            yield return new ItemSelection(0, view.CloseButton);
            foreach (var gemsCardComponent in gemsCardComponents)
            {
                yield return new ItemSelection(gemsCardComponent.CardNumber, gemsCardComponent.ButtonNode);
            }
        }
    }
}
