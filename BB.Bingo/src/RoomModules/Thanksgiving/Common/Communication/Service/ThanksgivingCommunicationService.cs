/*
 * Runs the thanksgiving room's network calls. Each call gets a strategy built from the injected
 * factory. One call reports a tooltip impression for the session's current city. The other fetches
 * the boost-purchase feature and turns its DTO into a FeatureModel through the feature factory. It
 * returns an empty OperationResult when the call is cancelled or when the response has no feature.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Api;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Communication.Service
{
    internal class ThanksgivingCommunicationService : IThanksgivingCommunicationService
    {
        private readonly IBingoSession _bingoSession;
        private readonly IBingoRoomApi _bingoRoomApi;
        /// <summary>
        /// The factory is called once per request, so options set on one builder, such as the
        /// silent flag below, are applied only to that request's strategy.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IFeatureFactory _featureFactory;
        private readonly IThanksgivingApi _thanksgivingApi;

        public ThanksgivingCommunicationService(IBingoSession bingoSession, IBingoRoomApi bingoRoomApi, Func<INetworkExecutionStrategyBuilder> executionStrategyFactory, IFeatureFactory featureFactory, IThanksgivingApi thanksgivingApi)
        {
            _bingoSession = bingoSession;
            _bingoRoomApi = bingoRoomApi;
            _executionStrategyFactory = executionStrategyFactory;
            _featureFactory = featureFactory;
            _thanksgivingApi = thanksgivingApi;
        }

        public Task SendMiniGameTooltipImpressionAsync(CancellationToken token)
        {
            // Uses the strategy with no extra options, unlike GetBuyBoostFeatureAsync.
            return _executionStrategyFactory()
                .Build()
                .ExecuteAsync(() => _bingoRoomApi.SendImpressionAsync("thanksgiving_wheel_tooltip_shown", _bingoSession.City.Id), token);
        }

        public async Task<OperationResult<FeatureModel>> GetBuyBoostFeatureAsync(IViewContext viewContext, CancellationToken token)
        {
            // Marked as a silent request with 35031 and built for the typed response, so
            // result.Result is a GetBoostWidgetFeatureResponseDto.
            var result = await _executionStrategyFactory()
                .ForSilentRequest(35031)
                .Build<Dto.GetBoostWidgetFeatureResponseDto>()
                .ExecuteAsync(() => _thanksgivingApi.GetBoostWidgetFeatureAsync(_bingoSession.City.Id), token);

            if (result.IsCancelled)
            {
                // A cancelled call returns an empty result instead of throwing.
                return new OperationResult<FeatureModel>();
            }

            var featureDto = result.Result.feature;

            // A null feature also yields an empty result, so callers see the same outcome as for a
            // cancellation.
            return featureDto != null
                ? new OperationResult<FeatureModel>(_featureFactory.Create(featureDto))
                : new OperationResult<FeatureModel>();
        }
    }
}
