/*
 * Asynchronously gathers a collection of bingo mini games for a controller, wrapped in
 * IOperationResult, and takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    internal interface IRoundMiniGamesProvider
    {
        Task<IOperationResult<ICollection<IBingoMiniGame>>> GetAsync(ControllerBase controller, CancellationToken token);
    }
}
