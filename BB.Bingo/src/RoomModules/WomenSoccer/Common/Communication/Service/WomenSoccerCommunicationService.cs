/*
 * Runs each mini-game server call through a freshly built network execution strategy and turns the
 * outcome into an OperationResult. Every method calls the strategy factory again, sets how errors
 * are handled, builds the strategy for the expected response type and executes the API call under
 * the given cancellation token. Kick results go through the data converter, boost responses
 * through the feature factory, and city updates are unwrapped from their uniform response. A
 * cancelled call gives an empty OperationResult. The two impression sends return only a task.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Communication;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Api;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Features.Communication.City;
using BB.Features.Communication.City.Model;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service
{
    /// <summary>
    /// Wraps the mini-game server calls in the network execution strategy. When a call is
    /// cancelled, it returns an empty OperationResult instead of throwing.
    /// </summary>
    internal class WomenSoccerCommunicationService : IWomenSoccerCommunicationService
    {
        /// <summary>
        /// Invoked once per request, so no strategy configuration carries over from one call to the
        /// next.
        /// </summary>
        private readonly System.Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IFeatureFactory _featureFactory;
        private readonly IWomenSoccerApi _womenSoccerApi;
        private readonly ICityApi _cityApi;
        private readonly IBingoRoomApi _bingoRoomApi;
        private readonly IWomenSoccerDataConverter _womenSoccerDataConverter;
        /// <summary>
        /// Source of the current city id read by the boost, city-update and impression calls.
        /// </summary>
        private readonly IBingoSession _bingoSession;

        public WomenSoccerCommunicationService(
            System.Func<INetworkExecutionStrategyBuilder> executionStrategyFactory,
            IFeatureFactory featureFactory,
            IWomenSoccerApi womenSoccerApi,
            ICityApi cityApi,
            IBingoRoomApi bingoRoomApi,
            IWomenSoccerDataConverter womenSoccerDataConverter,
            IBingoSession bingoSession)
        {
            _executionStrategyFactory = executionStrategyFactory;
            _featureFactory = featureFactory;
            _womenSoccerApi = womenSoccerApi;
            _cityApi = cityApi;
            _bingoRoomApi = bingoRoomApi;
            _womenSoccerDataConverter = womenSoccerDataConverter;
            _bingoSession = bingoSession;
        }

        /// <summary>
        /// goalGatesPoints is forwarded to the API, which sends it as the aim value of the kick
        /// request.
        /// </summary>
        public async Task<OperationResult<WomenSoccerKickResultModel>> GetKickResultAsync(
            int goalGatesPoints,
            CancellationToken token)
        {
            // IgnoreIf<AppException> sets how the strategy treats that exception type. The API
            // call is wrapped in a lambda so the strategy decides when it runs.
            OperationResult<Api.WomenSoccerKickBallResponse> response =
                await _executionStrategyFactory()
                      .IgnoreIf<AppException>(null)
                      .Build<Api.WomenSoccerKickBallResponse>()
                      .ExecuteAsync(()
                          => _womenSoccerApi.ProcessKickBallResponseAsync(goalGatesPoints), token);

            // When the call was not cancelled, the result is assumed to be present and is passed
            // straight to the converter.
            return response.IsCancelled
                       ? new OperationResult<WomenSoccerKickResultModel>()
                       : new OperationResult<WomenSoccerKickResultModel>(
                           _womenSoccerDataConverter.ToKickBallModel(response.Result));
        }

        /// <summary>
        /// Unlike the other calls, this one is configured with ForSilentRequest and the code 35031
        /// instead of IgnoreIf.
        /// </summary>
        public async Task<OperationResult<FeatureModel>> GetBuyBoostFeatureAsync(
            BB.Controllers.IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // The city id is read from the session inside the lambda, so its value is taken when
            // the strategy executes the call.
            OperationResult<Dto.GetBoostWidgetFeatureResponseDto> response = await _executionStrategyFactory()
                                                                                  .ForSilentRequest(35031)
                                                                                  .Build<Dto.GetBoostWidgetFeatureResponseDto>()
                                                                                  .ExecuteAsync(() => _womenSoccerApi.GetBoostWidgetFeatureAsync(_bingoSession.City.Id),
                                                                                                cancellationToken);

            if (response.IsCancelled)
            {
                return new OperationResult<FeatureModel>();
            }

            // Reached only when the call was not cancelled, so Result is read here without a
            // further check.
            Features.FeaturedSystem.Dto.FeatureDto feature = response.Result.feature;

            // The server may return no feature, meaning the boost is not offered. An empty result
            // covers both that case and cancellation.
            return feature != null
                       ? new OperationResult<FeatureModel>(_featureFactory.Create(feature))
                       : new OperationResult<FeatureModel>();
        }

        /// <summary>
        /// Uses the same AppException handling as the kick call but goes to the city API instead of
        /// the mini-game API.
        /// </summary>
        public async Task<OperationResult<CheckUpdateCityResponse>> GetCityUpdatesAsync(CancellationToken token)
        {
            // The city API answers with a UniformResponse wrapper. Only its Data payload is passed
            // on, and the other wrapper fields are dropped here.
            OperationResult<global::ApiCommunication.Network.UniformResponse<CheckUpdateCityResponse>> response =
                await _executionStrategyFactory()
                      .IgnoreIf<AppException>(null)
                      .Build<global::ApiCommunication.Network.UniformResponse<CheckUpdateCityResponse>>()
                      .ExecuteAsync(() => _cityApi.CheckUpdateAsync(_bingoSession.City.Id), token);

            return response.IsCancelled
                       ? new OperationResult<CheckUpdateCityResponse>()
                       : new OperationResult<CheckUpdateCityResponse>(response.Result.Data);
        }

        /// <summary>
        /// Impression sends are fire-and-report, with AppException ignored. The event names are the
        /// server-side keys and must keep their exact spelling.
        /// </summary>
        public Task SendMiniGameShotTooltipImpressionAsync(CancellationToken token)
        {
            // The strategy task is returned without awaiting, so the caller gets only completion
            // and no result value.
            return _executionStrategyFactory()
                   .IgnoreIf<AppException>(null)
                   .Build()
                   .ExecuteAsync(() => _bingoRoomApi.SendImpressionAsync("aim_shot_tooltip_shown", _bingoSession.City.Id), token);
        }

        public Task SendMiniGameTutorialPopupImpressionAsync(CancellationToken token)
        {
            // Same pipeline as the tooltip impression; only the event key differs.
            return _executionStrategyFactory()
                   .IgnoreIf<AppException>(null)
                   .Build()
                   .ExecuteAsync(() => _bingoRoomApi.SendImpressionAsync("aim_tutorial_popup_shown", _bingoSession.City.Id), token);
        }
    }
}
