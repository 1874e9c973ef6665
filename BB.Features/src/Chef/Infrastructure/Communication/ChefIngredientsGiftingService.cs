/*
 * Fetches gift-center friend lists and sends or requests ingredients through the chef API,
 * wrapping each call in a network execution strategy that handles errors and drives popups. Public
 * methods build a deferred API call together with a reporting error code, then hand it to the
 * execution strategy. The strategy's outcome goes to the base response handler, which takes the
 * controller. The private helpers then turn the DTO into an operation result, yielding an empty
 * result on cancellation. All strategies come from one fresh builder per call, so no builder state
 * is shared between requests.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.External.Bsn;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.GiftCenter.Models;
using BB.Features.GiftCenter.Views;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    /// <inheritdoc />
    internal class ChefIngredientsGiftingService : IChefIngredientsGiftingService
    {
        /// <summary>
        /// Factory rather than a single builder, because each request configures and builds its own
        /// strategy chain.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly IChefIngredientsGiftingConverter _ingredientsGiftingConverter;
        private readonly IChefBaseResponseHandler _baseResponseHandler;

        public ChefIngredientsGiftingService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefApi chefApi,
            IChefIngredientsGiftingConverter ingredientsGiftingConverter,
            IChefBaseResponseHandler baseResponseHandler
        )
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _ingredientsGiftingConverter = ingredientsGiftingConverter;
            _baseResponseHandler = baseResponseHandler;
        }

        public Task<IOperationResult<string[]>> GetFriendsIdsAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            string search,
            GiftCenterFriendsFilter filter,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // The lambda defers the API call, so nothing is sent until the execution strategy
            // invokes it.
            Func<Task<ChefGetFriendsIdsResponseDto>> responseFunc;
            int errorCode;
            // Each filter picks both the endpoint and the matching error code reported on failure;
            // only the two ingredient-based filters pass ingredientId to the API.
            switch (filter)
            {
                case GiftCenterFriendsFilter.WhoGiftedMe:
                    responseFunc = () => _chefApi.GetGiftedMeFriendsIdsAsync(chefId, search);
                    errorCode = Errors.ChefGetGiftedMeFriendsIdsError;
                    break;
                case GiftCenterFriendsFilter.WhoIGifted:
                    responseFunc = () => _chefApi.GetFriendsIGiftedIdsAsync(chefId, search);
                    errorCode = Errors.ChefGetFriendsIGiftedIdsError;
                    break;
                case GiftCenterFriendsFilter.All:
                    responseFunc = () => _chefApi.GetAllFriendsIdsAsync(chefId, search);
                    errorCode = Errors.ChefGetAllFriendsIdsError;
                    break;
                case GiftCenterFriendsFilter.CanGetIngredient:
                    responseFunc = () => _chefApi.GetCanGetIngredientFriendsIdsAsync(chefId, ingredientId, search);
                    errorCode = Errors.ChefGetCanGetIngredientFriendsIdsError;
                    break;
                case GiftCenterFriendsFilter.HasIngredient:
                    responseFunc = () => _chefApi.GetHasIngredientFriendsIdsAsync(chefId, ingredientId, search);
                    errorCode = Errors.ChefGetHasIngredientFriendsIdsError;
                    break;
                default:
                    // Any filter value outside the five handled cases throws before a request is
                    // made.
                    throw new ArgumentOutOfRangeException(nameof(filter), filter, null);
            }

            return GetFriendsIdsAsync(controller, responseFunc, errorCode, viewContext, token);
        }

        public Task<IOperationResult<FriendViewModel[]>> GetFriendsForRequestIngredientAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            string[] friendsIds,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // Shares the gifting-list pipeline with GetFriendsForSendIngredientAsync; only the
            // endpoint and the reporting error code differ.
            return GetAllFriendsForGiftingIngredientAsync(
                controller,
                () => _chefApi.GetFriendsForRequestIngredientAsync(chefId, ingredientId, friendsIds),
                2239,
                viewContext,
                token
            );
        }

        public Task<IOperationResult<FriendViewModel[]>> GetFriendsForSendIngredientAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            string[] friendsIds,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            return GetAllFriendsForGiftingIngredientAsync(
                controller,
                () => _chefApi.GetFriendsForSendIngredientAsync(chefId, ingredientId, friendsIds),
                2240,
                viewContext,
                token
            );
        }

        public Task<IOperationResult> RequestIngredientFromFriendsAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            string[] friendIds,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // Requests yield no payload for the caller, so the typed response is passed to
            // HandleAsOperationAsync, which returns an untyped IOperationResult.
            IExecutionStrategy<ChefRequestIngredientFromFriendsResponse> executionStrategy = CreateNetworkExecutionStrategyBuilder(
                    2243,
                    viewContext,
                    token)
                .Build<ChefRequestIngredientFromFriendsResponse>();

            Task<OperationResult<ChefRequestIngredientFromFriendsResponse>> responseTask = executionStrategy.ExecuteAsync(() => _chefApi.RequestIngredientFromFriendsAsync(chefId, ingredientId, friendIds), token);
            return _baseResponseHandler.HandleAsOperationAsync<ChefRequestIngredientFromFriendsResponse>(controller, responseTask);
        }

        public Task<IOperationResult> SendIngredientToFriendsAsync(
            ControllerBase controller,
            int chefId,
            int ingredientId,
            string[] friendIds,
            string message,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // Same shape as RequestIngredientFromFriendsAsync, with a separate error code and the
            // user's message forwarded to the API.
            IExecutionStrategy<ChefSendIngredientToFriendsResponse> executionStrategy = CreateNetworkExecutionStrategyBuilder(2244, viewContext, token)
                .Build<ChefSendIngredientToFriendsResponse>();

            Task<OperationResult<ChefSendIngredientToFriendsResponse>> responseTask = executionStrategy.ExecuteAsync(
                () => _chefApi.SendIngredientToFriendsAsync(chefId, ingredientId, friendIds, message),
                token
            );
            return _baseResponseHandler.HandleAsOperationAsync<ChefSendIngredientToFriendsResponse>(controller, responseTask);
        }

        private async Task<IOperationResult<FriendViewModel[]>> GetAllFriendsForGiftingIngredientAsync(
            ControllerBase controller,
            Func<Task<ChefGetFriendsForGiftingIngredientResponseDto>> func,
            int errorCode,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            // The errorCode parameter is the code shown and reported by the recoverable-exception
            // popup for this particular endpoint.
            IExecutionStrategy<ChefGetFriendsForGiftingIngredientResponseDto> executionStrategy = CreateNetworkExecutionStrategyBuilder(errorCode, viewContext, token)
                .Build<ChefGetFriendsForGiftingIngredientResponseDto>();

            // The strategy's task is passed unawaited to the handler, which awaits it and applies
            // its controller-level handling.
            OperationResult<ChefGetFriendsForGiftingIngredientResponseDto> response = await _baseResponseHandler
                .HandleResponseAsync(controller, executionStrategy.ExecuteAsync(func, token));

            // Checks both the result and the token, so a cancellation requested after the response
            // arrived still yields an empty result instead of converting the data.
            if (response.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<FriendViewModel[]>();
            }

            // The converter maps the DTO into the FriendViewModel array used by the gift center
            // views.
            return new OperationResult<FriendViewModel[]>(_ingredientsGiftingConverter.Convert(response.Result));
        }

        public async Task<OperationResult<ChefHelpFriendsButtonDataViewModel>> GetChefHelpFriendsButtonDataAsync(ControllerBase controller, CancellationToken token)
        {
            // Builds the same chain as CreateNetworkExecutionStrategyBuilder, inline, taking the
            // view context from the controller and using a fixed error code.
            OperationResult<ChefGetIngredientRequestsCountResponseDto> response = await _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(controller.ViewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(Errors.ChefGetIngredientRequestsCountError, controller.ViewContext, token)
                .Build<ChefGetIngredientRequestsCountResponseDto>()
                .ExecuteAsync(() => _chefApi.GetHelpFriendsButtonDataAsync(), token);

            if (response.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<ChefHelpFriendsButtonDataViewModel>();
            }

            ChefGetIngredientRequestsCountResponseDto dto = response.Result;
            // Copies the three DTO fields into the button view model without further conversion.
            return new OperationResult<ChefHelpFriendsButtonDataViewModel>(new ChefHelpFriendsButtonDataViewModel(dto.restaurantId, dto.requestsCount, dto.isIngredientSendAvailable));
        }

        private async Task<IOperationResult<string[]>> GetFriendsIdsAsync(
            ControllerBase controller,
            Func<Task<ChefGetFriendsIdsResponseDto>> func,
            int errorCode,
            IViewContext viewContext,
            CancellationToken token
        )
        {
            IExecutionStrategy<ChefGetFriendsIdsResponseDto> executionStrategy = CreateNetworkExecutionStrategyBuilder(errorCode, viewContext, token).Build<ChefGetFriendsIdsResponseDto>();

            OperationResult<ChefGetFriendsIdsResponseDto> response = await _baseResponseHandler.HandleResponseAsync(controller, executionStrategy.ExecuteAsync(func, token));

            // Only the result's cancellation flag is checked here; otherwise the friend id array
            // is taken straight from the response DTO.
            return response.IsCancelled ? new OperationResult<string[]>() : new OperationResult<string[]>(response.Result.friendsIds);
        }

        /// <summary>
        /// Builder order: connection-lost popup when offline, ignore API errors with code 410, then
        /// an error popup with the given code for recoverable exceptions.
        /// </summary>
        private INetworkExecutionStrategyBuilder CreateNetworkExecutionStrategyBuilder(int reportingErrorCode, IViewContext viewContext, CancellationToken token)
        {
            return _networkExecutionStrategyBuilderFactory.Invoke()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(reportingErrorCode, viewContext, token);
        }
    }
}
