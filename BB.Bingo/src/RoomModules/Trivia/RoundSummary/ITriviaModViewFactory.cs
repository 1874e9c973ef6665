/*
 * Declares cancellable asynchronous creation of a trivia mod summary animation view for a
 * RewardEvent, wrapped in an OperationResult.
 */
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary
{
    internal interface ITriviaModViewFactory
    {
        Task<OperationResult<ITriviaModSummaryAnimView>> CreateAsync(RewardEvent rewardEvent, CancellationToken token);
    }
}
