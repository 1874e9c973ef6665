/*
 * Domain-facing wrapper over the pick-game API. Each call runs the raw request through the base
 * class helper. The helper also receives a converter to a model, a per-call numeric code, the view
 * context and the cancellation token. It yields an operation result holding a save-up data model.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.PickCrab.Common.Communication;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Communication.Contract;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;
using Core;

namespace BB.Features.PickCrab.Game.Communication
{
    internal class PickCrabGameCommunicationService : SaveUpCommunicationServiceBase, IPickCrabGameCommunicationService
    {
        private readonly IPickCrabGameApi _api;
        private readonly IPickCrabConverter _converter;

        public PickCrabGameCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, IPickCrabGameApi api,
            IPickCrabConverter converter
        ) : base(networkExecutionStrategyBuilderFactory)
        {
            _api = api;
            _converter = converter;
        }

        /// <summary>
        /// Start responses go through the converter's start-game mapping, and the code passed here
        /// differs from the pick call's.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<PickCrabStartGameModel>>> StartGameAsync(
            int pickCrabId, int castleNumber, IViewContext viewContext, CancellationToken token
        ) => CallAndConvertAsync(
            () => _api.StartGameAsync(pickCrabId, castleNumber),
            (response) => _converter.ConvertToStartGameModel(response),
            130002,
            viewContext,
            token
        );

        /// <summary>
        /// Pick responses map to a pick result model. The API call is wrapped in a lambda, so it
        /// runs only when the base helper invokes it.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<PickCrabPickResultModel>>> PickCrabAsync(
            int pickCrabId, int crabNumber, IViewContext viewContext, CancellationToken token
        ) => CallAndConvertAsync(
            () => _api.PickCrabAsync(pickCrabId, crabNumber),
            (response) => _converter.ConvertToPickResultModel(response),
            130003,
            viewContext,
            token
        );
    }
}
