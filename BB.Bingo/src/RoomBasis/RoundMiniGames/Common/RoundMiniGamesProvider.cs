using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Controllers;
using Core;

namespace BB.Bingo.RoomBasis.RoundMiniGames.Common
{
    /// <summary>
    /// Asks every registered mini-game factory for this round's game and orders the games made by
    /// their priority.
    /// </summary>
    internal class RoundMiniGamesProvider : IRoundMiniGamesProvider
    {
        private readonly IRoundMiniGameFactory[] _factories;

        public RoundMiniGamesProvider(IRoundMiniGameFactory[] factories)
        {
            _factories = factories;
        }

        public async Task<IOperationResult<ICollection<IBingoMiniGame>>> GetAsync(ControllerBase controller, CancellationToken token)
        {
            var games = new List<IBingoMiniGame>();
            foreach (var factory in _factories)
            {
                // A factory without a game this round gives an empty (not completed) result.
                var result = await factory.CreateAsync(controller, token);
                if (result.IsCompleted && result.Result != null)
                {
                    games.Add(result.Result);
                }

                if (token.IsCancellationRequested)
                {
                    games.ForEach(game => game.Dispose());
                    return OperationResult<ICollection<IBingoMiniGame>>.Cancelled();
                }
            }

            return new OperationResult<ICollection<IBingoMiniGame>>(games.OrderBy(game => game.Priority).ToList());
        }
    }
}
