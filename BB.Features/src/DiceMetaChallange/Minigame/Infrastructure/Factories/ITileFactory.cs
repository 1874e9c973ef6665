/*
 * Builds one tile from the minigame view and a tile model. It is synchronous, unlike the view
 * factory, and its result is wrapped in OperationResult.
 */
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Tiles;
using BB.Features.DiceMetaChallange.Minigame.Views;
using Core;

namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories
{
    internal interface ITileFactory
    {
        OperationResult<ITile> Create(IDiceMetaMiniGameView view, DiceTileModel model);
    }
}
