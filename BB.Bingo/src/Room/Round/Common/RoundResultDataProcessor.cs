/*
 * Decides where the end-of-round rewards come from. If the room uses extended round processing and
 * the round id is valid, the rewards are fetched again from the end-round API under an
 * error-handling strategy. Otherwise the rewards already carried by the incoming data are used.
 * Either way, the DTO goes through IRoundResultDataConverter into the summary model.
 */
using ApiCommunication.Network;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.Communication.EndRound;
using BB.Features.Communication.EndRound.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Utils;
using Core;
using Telrania.Http.Exceptions;
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace BB.Bingo.Room.Round.Common
{
    internal class RoundResultDataProcessor : IRoundResultDataProcessor
    {
        private readonly IBingoSession _bingoSession;
        private readonly IEndRoundApi _endRoundApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _strategyFactory;
        private readonly IRoundResultDataConverter _roundRewardsDataConverter;
        private readonly IErrorHandler _errorHandler;

        public RoundResultDataProcessor(
            IBingoSession bingoSession,
            IEndRoundApi endRoundApi,
            Func<INetworkExecutionStrategyBuilder> strategyFactory,
            IRoundResultDataConverter roundRewardsDataConverter,
            IErrorHandler errorHandler)
        {
            _bingoSession = bingoSession;
            _endRoundApi = endRoundApi;
            _strategyFactory = strategyFactory;
            _roundRewardsDataConverter = roundRewardsDataConverter;
            _errorHandler = errorHandler;
        }

        public async Task<OperationResult<BBRewardSummaryDataModel>> ProcessAsync(BingoRewardsDataModel data, CancellationToken token)
        {
            if (_bingoSession.Room.IsExtendedRoundProcessingActive)
            {
                if (IsValidRound(data.rewards.round_id))
                {
                    var result = await GetRoundRewardsAsync(data, token);

                    // A cancelled request, such as one stopped by the caller's timeout token,
                    // yields an OperationResult with no value. It does not fall back to the
                    // incoming data.
                    if (result.IsCancelled)
                    {
                        return new OperationResult<BBRewardSummaryDataModel>();
                    }

                    return new OperationResult<BBRewardSummaryDataModel>(_roundRewardsDataConverter.ConvertToModel(result.Result.Data));
                }
                
                // An invalid round id under extended processing is reported with the purchase id.
                // The method then falls through and converts the rewards that came with the data.
                _errorHandler.Handle(new ReportableError(1041,
                    $"roundPurchaseId: {_bingoSession.Round.PurchaseId}"));
            }

            return new OperationResult<BBRewardSummaryDataModel>(_roundRewardsDataConverter.ConvertToModel(data.rewards));
        }

        private Task<OperationResult<UniformResponse<ProcessRoundResponse>>> GetRoundRewardsAsync(BingoRewardsDataModel model, CancellationToken token)
        {
          var roundId = model.rewards.round_id;
          
          // Both handlers use the same error code with the round id in the message, and their
          // callbacks only return a completed task.
          return _strategyFactory.Invoke()
            .ExecuteIf<NoResponseException>(1040, e => TaskUtils.CompletedTask, 
                message: $"RoundId: {roundId}")
            .ExecuteIfRecoverableException(1040, _ => TaskUtils.CompletedTask,
              $"RoundId: {roundId}")
            .Build<UniformResponse<ProcessRoundResponse>>()
            .ExecuteAsync(() => _endRoundApi.ProcessRoundAsync(roundId, false), token);
        }

        /// <summary>
        /// Null, empty and the literal "0" count as no round. For example, "0" fails, but "00"
        /// passes because the comparison is an exact ordinal match.
        /// </summary>
        private static bool IsValidRound(string roundId) =>
            !string.IsNullOrEmpty(roundId) &&
            !"0".Equals(roundId, StringComparison.Ordinal);
    }
}
