/*
 * Adds a move icon to a tile from its model, using async generators supplied by the caller for the
 * arrow icon and text views. OnStartMoving reacts when movement starts. The generator types match
 * the forward and backward creators of IDiceMetaViewsFactory, so either pair can be passed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models;
using BB.Features.DiceMetaChallange.Minigame.Views;
using Core;

namespace BB.Features.DiceMetaChallange.Minigame.Tiles
{
    internal interface IMoveTileBase
    {
        Task AddMoveIconAsync(
            DiceTileModel tileModel,
            IDiceMetaMiniGameView metaMiniGameView,
            Func<Task<OperationResult<IRewardArrowIconView>>> iconViewGenerator,
            Func<Task<OperationResult<IRewardArrowText>>> textViewGenerator,
            CancellationToken cancellationToken
        );

        void OnStartMoving();
    }
}
