/*
 * Fetches album data for the joker feature and turns every sticker into a joker exchange item. The
 * request runs through a network strategy that shows a connection-lost popup when offline, ignores
 * API errors with code 410, and shows an error popup for recoverable failures. A cancelled
 * request, maintenance mode, a missing album or an inactive album each yield an empty result, and
 * the last three also show a feature-disabled popup. Otherwise the shared data facade is filled,
 * and the items come from its stickers and set names.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Joker.Communication;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;
using BB.Features.Albums.Joker.Infra;
using Core;
using Core.Utils;

namespace BB.Features.Albums.Joker.Communication
{
	internal class AlbumJokerGetDataCommand : IJokerGetDataCommand
    {
        private readonly IAlbumApi _albumApi;
        private readonly IErrorHandler _errorHandler;
        private readonly IJokerAlbumDataFacade _dataFacade;
		private readonly INetworkExecutionStrategyBuilder _strategyBuilder;
		
        public AlbumJokerGetDataCommand(IAlbumApi albumApi, 
										IErrorHandler errorHandler, 
										IJokerAlbumDataFacade dataFacade,
										Func<INetworkExecutionStrategyBuilder> strategyBuilderFactory)
        {
	        _albumApi = albumApi;
	        _errorHandler = errorHandler;
	        _dataFacade = dataFacade;
			// The factory is called once, so every ExecuteAsync call reuses the same strategy
			// builder.
			_strategyBuilder = strategyBuilderFactory();
		}

        public async Task<OperationResult<JokerExchangeItemModel[]>> ExecuteAsync(int featureId, IViewContext viewContext, CancellationToken token)
        {
	        const int errorCode = Errors.AlbumGetDataError;
			var result = await _strategyBuilder
		       			   .ShowConnectionLostPopupIfNoInternet(viewContext, token)
		       			   .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
		       			   .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token)
					       .Build<GetDataResponse>()
					       .ExecuteAsync(() => _albumApi.GetDataAsync(featureId), token);

			// A cancelled request returns an OperationResult built with no value, and no popup is
			// shown.
			if (result.IsCancelled)
			{
				return new OperationResult<JokerExchangeItemModel[]>();
			}

	        // Each of the three checks on its own counts as the feature being disabled. The album
	        // null check also lets the facade read album.sets without a null test.
	        if (result.Result.is_maintenance || result.Result.album == null || result.Result.album.status.status == Common.Status.AlbumStatus.Inactive)
	        {
		        await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.JokerFeatureDisabledError), viewContext, token);
		        return new OperationResult<JokerExchangeItemModel[]>();
	        }

		    // The facade must be filled before the stickers are read below, and the view-model
		    // factory and title provider read the same facade later.
		    _dataFacade.SetData(featureId, result.Result);
		    
		    var stickersForExchange = _dataFacade.GetAllStickers().Select(ConvertSticker).ToArray();
		    return new OperationResult<JokerExchangeItemModel[]>(stickersForExchange);
		}

		/// <summary>
		/// The set name comes from the facade and is empty when the set id is unknown.
		/// </summary>
		private JokerExchangeItemModel ConvertSticker(StickerViewModel sticker)
		{
			return new JokerExchangeItemModel(sticker.Index, sticker.Id, sticker.SetId, _dataFacade.GetSetNameById(sticker.SetId));
		}
    }
}
