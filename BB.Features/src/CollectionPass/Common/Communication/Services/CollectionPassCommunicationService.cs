/*
 * Wraps the collection pass API calls in network execution strategies and turns their outcomes
 * into models. When applying a pass, the server's not-active error code triggers the expired-pass
 * popup, and recoverable exceptions bring up an error popup. A successful apply response is
 * converted into an ApplyCollectionPassResultModel. The tutorial-shown call runs as a silent
 * request, and an error is reported if it ends cancelled.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Features.CollectionPass.Common.Communication.Api;
using BB.Features.CollectionPass.Common.Communication.Dto;
using BB.Features.CollectionPass.Common.Models;
using BB.Features.CollectionPass.ExpiredPopup;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.CollectionPass.Common.Communication.Services
{
    public class CollectionPassCommunicationService : ICollectionPassCommunicationService
    {
        /// <summary>
        /// This is a factory, so each call builds a fresh strategy builder instead of reusing an
        /// already configured one.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly ICollectionPassApi _collectionPassApi;
        private readonly ICollectionPassDataConverter _dataConverter;
        private readonly IShowCollectionPassExpirePopupCommand _expirePopupCommand;
        private readonly IErrorHandler _errorHandler;

        public CollectionPassCommunicationService(
            Func<INetworkExecutionStrategyBuilder> executionStrategyFactory,
            ICollectionPassApi collectionPassApi,
            ICollectionPassDataConverter dataConverter,
            IShowCollectionPassExpirePopupCommand expirePopupCommand,
            IErrorHandler errorHandler)
        {
            _executionStrategyFactory = executionStrategyFactory;
            _collectionPassApi = collectionPassApi;
            _dataConverter = dataConverter;
            _expirePopupCommand = expirePopupCommand;
            _errorHandler = errorHandler;
        }

        public async Task<OperationResult<ApplyCollectionPassResultModel>> RequestApplyCollectionPassAsync(int collectionItemId,
            IViewContext viewContext, CancellationToken token)
        {
            const int networkErrorKey = 123001;
            const long passIsNotActiveErrorCode = 123000;

            // The expire popup runs only for an ApiResponseException whose ErrorCode equals
            // passIsNotActiveErrorCode. The builder also adds the recoverable-error popup under
            // networkErrorKey, then builds for the response DTO.
            var response = await _executionStrategyFactory().ExecuteIf<ApiResponseException>(
                onException: ex => _expirePopupCommand.ExecuteAsync(viewContext, token),
                predicate: ex => ex.ErrorCode == passIsNotActiveErrorCode
            ).ShowErrorPopupIfRecoverableException(networkErrorKey, viewContext,token
            ).Build<CollectionPassDataResponseDto>().ExecuteAsync(
                () => _collectionPassApi.ProcessGetCollectionPassResponseAsync(collectionItemId),
                token
            );

            // A cancelled result or a fired token returns an empty result, and the converter is
            // never called.
            if (response.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<ApplyCollectionPassResultModel>();
            }
            
            var passResultModel = _dataConverter.ToApplyCollectionPassResultModel(response.Result);

            return new OperationResult<ApplyCollectionPassResultModel>(passResultModel);
        }

        public async Task SendTutorialShownStatusAsync(CancellationToken token)
        {
            const int networkErrorKey = 123005;

            var response = await _executionStrategyFactory().ForSilentRequest(networkErrorKey).Build().ExecuteAsync(
                () => _collectionPassApi.ProcessTutorialShownStatusAsync(),
                token
            );

            // Only a cancelled outcome is reported, under the same key used for the silent
            // request.
            if (response.IsCancelled)
            {
                _errorHandler.Handle(new ReportableError(networkErrorKey,
                    "Failed to update collection pass tutorial shown status", null));
            }
        }
    }
}
