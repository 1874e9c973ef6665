/*
 * Extends the round mini-game factory with an async method that builds an IBingoMiniGame from a
 * room-start flag and a ControllerBase, wraps it in an OperationResult and accepts a cancellation
 * token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Controllers;
using Core;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame
{
    internal interface IStoryTrailMiniGameFactory : IRoundMiniGameFactory
    {
        Task<OperationResult<IBingoMiniGame>> CreateMiniGameAsync(bool isTriggeredOnRoomStart, 
                                                                  ControllerBase controller, 
                                                                  CancellationToken token);
    }
}
