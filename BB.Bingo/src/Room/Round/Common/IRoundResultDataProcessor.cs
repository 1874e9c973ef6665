/*
 * Asynchronously processes a BingoRewardsDataModel into a BBRewardSummaryDataModel, wrapped in an
 * OperationResult and cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Common.Models;
using Core;

namespace BB.Bingo.Room.Round.Common
{
    internal interface IRoundResultDataProcessor
    {
        Task<OperationResult<BBRewardSummaryDataModel>> ProcessAsync(BingoRewardsDataModel data, CancellationToken token);
    }
}
