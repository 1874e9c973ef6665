/*
 * Builds the highlight action for one tile. It creates a tile animation view, moves the tile into
 * it, puts the view under the tile's former parent, and returns the view's land action.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Factories;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Animations
{
    internal class TilesAnimator : ITilesAnimator
    {
        private readonly IDiceMetaViewsFactory _diceMetaViewsFactory;

        public TilesAnimator(IDiceMetaViewsFactory diceMetaViewsFactory)
        {
            _diceMetaViewsFactory = diceMetaViewsFactory;
        }

        public async Task<AbstractIntervalAction> GetHighlightTileActionAsync(IDiceMetaMiniGameView metaMiniGameView,
            int tileNumber, CancellationToken stopToken)
        {
            var tileAnimResult = await _diceMetaViewsFactory.CreateTileAnimAsync(stopToken);
            // Cancellation before or after the view is created yields EmptyAction. A view created
            // after cancellation is disposed rather than attached.
            if (tileAnimResult.IsCancelled)
            {
                return EmptyAction.Instance;
            }

            var tileAnimView = tileAnimResult.Result;
            if (stopToken.IsCancellationRequested)
            {
                tileAnimView.Dispose();
                return EmptyAction.Instance;
            }

            var tile = metaMiniGameView.GetTile(tileNumber);
            if (tile.Parent is ContainerNode parent)
            {
                // The tile must leave its parent before being added to the animation view. A tile
                // without a ContainerNode parent gets no animation.
                tile.RemoveFromParent(ComponentRemoveMode.AddedComponentsOnly);

                tileAnimView.AddTile(tile);
                parent.AddChild(tileAnimView);

                return tileAnimView.GetLandAction();
            }

            return EmptyAction.Instance;
        }
    }
}
