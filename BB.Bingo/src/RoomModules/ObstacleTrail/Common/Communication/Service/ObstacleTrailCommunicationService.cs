/*
 * Sends two ObstacleTrail requests through the room API for the current session city. Each request
 * calls the execution strategy factory to get its own builder, so no builder is kept in a field.
 * AppException failures are ignored for the tutorial impression. The tooltip state update runs as
 * a silent request under code 35032 and reports its own error when the outcome is cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.Room.Common.Communication.Dtos;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Communication.Service
{
    internal class ObstacleTrailCommunicationService : IObstacleTrailCommunicationService
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IBingoRoomApi _bingoRoomApi;
        private readonly IBingoSession _bingoSession;
        private readonly IErrorHandler _errorHandler;

        public ObstacleTrailCommunicationService(
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory,
            IBingoRoomApi bingoRoomApi,
            IBingoSession bingoSession,
            IErrorHandler errorHandler)
        {
            _executionStrategyFactory = executionStrategyFactory;
            _bingoRoomApi = bingoRoomApi;
            _bingoSession = bingoSession;
            _errorHandler = errorHandler;
        }

        public Task SendMiniGameTutorialPopupImpressionAsync(CancellationToken token)
        {
            // The event key is fixed, and the city id is read inside the lambda, so it is taken
            // from the session when the strategy runs the call.
            return _executionStrategyFactory()
                .IgnoreIf<AppException>(null)
                .Build()
                .ExecuteAsync(() => _bingoRoomApi.SendImpressionAsync("obstacle_trail_tutorial_shown", _bingoSession.City.Id), token);
        }
        
        public async Task UpdateCompletedObstacleTooltipStateAsync(String obstacleId, CancellationToken token)
        {
            var result = await _executionStrategyFactory().ForSilentRequest(35032).Build<ObstacleTrailUpdateCompletionTooltipStateResponseDto>().ExecuteAsync(
                () => _bingoRoomApi.UpdateCompletionTooltipStateAsync(_bingoSession.City.Id, obstacleId), token);

            // Only a cancelled outcome is reported, under the same code 35032 given to
            // ForSilentRequest, with the city and obstacle ids in the message. The injected
            // handler must implement ISilentErrorHandler, or the cast throws InvalidCastException.
            if (result.IsCancelled)
            {
                ((ISilentErrorHandler)_errorHandler).Handle(new ReportableError(35032, $"Failed to update state for completed obstacle tooltip. City '{_bingoSession.City.Id}', obstacle '{obstacleId}'"));
            }
        }
    }
}
