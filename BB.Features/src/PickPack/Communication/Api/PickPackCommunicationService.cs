/*
 * Wraps the pick-pack API calls for controllers. Each operation gives CallAndConvertAsync from the
 * base class the raw API call, a converter into a SaveUpDataModel, a numeric code, the view
 * context and the token, and returns an IOperationResult. Close and buy points share one response
 * DTO and the same converter into feature models. Impressions skip that path and go straight to
 * the API after their enum is mapped to a string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickPack.Communication.Converters;
using BB.Features.PickPack.Communication.Dtos;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Dtos.Impressions;
using BB.Features.PickPack.Communication.Models;
using BB.Features.SaveUpGame.Common;
using BB.Features.SaveUpGame.Common.Dto;
using Core;


namespace BB.Features.PickPack.Communication.Api
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal class PickPackCommunicationService : SaveUpCommunicationServiceBase, IPickPackCommunicationService
    {
        #region Constructors

        public PickPackCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IPickPackApi pickPackApi,
            IPickPackConverter pickPackConverter) : base(networkExecutionStrategyBuilderFactory)
        {
            _pickPackApi = pickPackApi;
            _pickPackConverter = pickPackConverter;
        }

        #endregion

        #region IPickPackCommunicationService Members

        public Task<IOperationResult<SaveUpDataModel<PickPackMinigameModel>>> GetDataAsync(int id, IViewContext viewContext, CancellationToken token)
        {
            // Each operation passes its own code: 107001 here, 107002 for buy pack, 107003 for buy
            // points and 107004 for close.
            return CallAndConvertAsync<GetDataResponse, SaveUpDataModel<PickPackMinigameModel>>(() => _pickPackApi.GetDataAsync(id),
                _pickPackConverter.ConvertToMinigameModel, 107001, viewContext, token);
        }

        public Task<IOperationResult<SaveUpDataModel<BuyPackModel, FailedBuyPackModel>>> BuyPackAsync(int id, int packId, IViewContext viewContext,
            CancellationToken token)
        {
            return CallAndConvertAsync
                <Dtos.BuyPack.BuyPackResponse, SaveUpDataModel<BuyPackModel, FailedBuyPackModel>>(() => _pickPackApi.BuyPackAsync(id, packId),
                    _pickPackConverter.ConvertToBuyPackModel, 107002, viewContext, token);
        }

        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> CloseAsync(int id, IViewContext viewContext, CancellationToken token)
        {
            return CallAndConvertAsync<SaveUpResponseDto, SaveUpDataModel<FeatureModel[]>>(() => _pickPackApi.CloseAsync(id),
                _pickPackConverter.ConvertToFeaturesModel, 107004, viewContext, token);
        }

        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> BuyPointsAsync(int id, IViewContext viewContext, CancellationToken token)
        {
            return CallAndConvertAsync<SaveUpResponseDto, SaveUpDataModel<FeatureModel[]>>(() => _pickPackApi.BuyPointsAsync(id),
                _pickPackConverter.ConvertToFeaturesModel, 107003, viewContext, token);
        }

        public Task SendImpressionAsync(int id, PickPackImpressions impression)
        {
            // An impression absent from the map returns a completed task and sends no request;
            // only InitialPopupsShown and AlbumOpened are mapped.
            if (!_impressionsMap.TryGetValue(impression, out var type))
            {
                return Task.CompletedTask;
            }

            return _pickPackApi.SendImpressionAsync(id, type);
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Maps each impression enum value to the type string the impression RPC receives.
        /// </summary>
        private readonly IDictionary<PickPackImpressions, string> _impressionsMap =
            new Dictionary<PickPackImpressions, string>
            {
                [PickPackImpressions.InitialPopupsShown] = "pick_pack_initial_popups_shown",
                [PickPackImpressions.AlbumOpened] = "pick_pack_album_opened"
            };

        #endregion

        #region Private Fields

        private readonly IPickPackApi _pickPackApi;
        private readonly IPickPackConverter _pickPackConverter;

        #endregion
    }
}
