/*
 * Helper for the move tiles. It builds an arrow icon with a count label, attaches it to a board
 * tile, and later plays the icon when the pin leaves. The icon is kept in a field between the two
 * calls, so one instance serves one tile.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using BB.UnitOfWork;
using Monosyne.Scene.V3;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal class MoveTileBase : IMoveTileBase
    {
        private IRewardArrowIconView _iconView;

        public async Task AddMoveIconAsync(DiceTileModel tileModel, IDiceMetaMiniGameView metaMiniGameView, Func<Task<Core.OperationResult<IRewardArrowIconView>>> iconViewGenerator, Func<Task<Core.OperationResult<IRewardArrowText>>> textViewGenerator, CancellationToken cancellationToken)
        {
            var viewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(iconViewGenerator, textViewGenerator, cancellationToken);
            if (viewsResult.IsCancelled)
            {
                return;
            }

            // Both views exist at this point, so a late cancellation must dispose each one.
            if (cancellationToken.IsCancellationRequested)
            {
                viewsResult.Result.Item1.Dispose();
                viewsResult.Result.Item2.Dispose();
                return;
            }

            // Item1 and Item2 follow the order in which the generators were passed: icon first,
            // then text.
            _iconView = viewsResult.Result.Item1;
            var textView = viewsResult.Result.Item2;

            ControlNode tile = metaMiniGameView.GetTile(tileModel.TileIndex);

            metaMiniGameView.SetTileState(tile, TileViewMod.PrizeSmall);

            textView.SetArrowCountLabel(tileModel.ParamValue);

            _iconView.AddChild(textView);
            tile.AddChild(_iconView);

            // Turns the label upright on tiles rotated past a right angle in either direction. An
            // angle of 135 or -120 adds 180 to the text, while exactly 90 leaves it unchanged.
            if (Math.Abs(tile.TransformModel.Angle) > 90)
            {
                textView.Content.TransformModel.Angle += 180;
            }
        }

        public void OnStartMoving()
        {
            _iconView.Play();
        }
    }
}
