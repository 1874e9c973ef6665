/*
 * Creates multi-item pick managers for two stages: purchasing, over the mini-game view and its
 * card components, and scratching, over a tiles view.
 */
using System.Collections.Generic;
using BB.Bingo.Common.Managers.Picks.MultiPick;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public interface IGemsCardsPickManagerFactory
    {
        IMultiItemsPickManager CreatePurchasePickManager(IGemsCardsMiniGameView gemsCardsMiniGameView, IReadOnlyList<IGemsCardComponent> gemsCardComponents);
        IMultiItemsPickManager CreateScratchPickManager(IGemsCardsTilesView tilesView);
    }
}
