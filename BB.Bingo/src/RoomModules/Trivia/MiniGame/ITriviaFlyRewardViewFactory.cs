/*
 * Declares cancellable asynchronous creation of a fly reward view for a reward type, wrapped in an
 * OperationResult.
 */
using BB.Features.Models.Rewards;
using BB.Bingo.RoomModules.Trivia.MiniGame.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame
{
    internal interface ITriviaFlyRewardViewFactory
    {
        Task<OperationResult<ITriviaFlyRewardView>> CreateAsync(RewardType type, CancellationToken token);
    }
}
