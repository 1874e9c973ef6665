/*
 * Wraps the chef API calls behind the help-friends popup: fetching the ingredient request list,
 * accepting a request and declining one. Every call goes through a network execution strategy
 * taken from the builder factory. The strategy shows a connection-lost popup when offline, ignores
 * ApiResponseException with code 410 and shows an error popup with a per-call code for recoverable
 * errors. A cancelled call or token yields an OperationResult built without a value. The fetched
 * DTO is converted into the popup's view model, and an accept also refreshes the featured-docks
 * badge.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef.External.Bsn.HelpFriendsPopup.TableComponent.ViewModels;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using Core;

namespace BB.Features.Chef.External.Bsn.HelpFriendsPopup
{
    internal class ChefHelpFriendsService : IChefHelpFriendsService
    {
        private readonly IChefApi _chefApi;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        /// <summary>
        /// Invoked for every call, because each call configures its builder differently before
        /// building.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefIngredientRequestsModelConverter _requestsModelConverter;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        public ChefHelpFriendsService(IChefApi chefApi, 
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository, 
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory, 
            IChefIngredientRequestsModelConverter requestsModelConverter,
            IShowErrorPopupCommand showErrorPopupCommand)
        {
            _chefApi = chefApi;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _requestsModelConverter = requestsModelConverter;
            _showErrorPopupCommand = showErrorPopupCommand;
        }

        public async Task<IOperationResult<ChefIngredientRequestsViewModel>> GetHelpFriendsPopupDataAsync(
            IViewContext viewContext, CancellationToken token)
        {
            // 2238 is the code handed to the recoverable-error popup when the fetch fails.
            var operationResult = await
                CreateNetworkExecutionStrategy<ChefGetIngredientRequestsResponseDto>(2238, viewContext, token)
                .ExecuteAsync(() => _chefApi.GetIngredientRequestsAsync(), token);
            
            if (operationResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<ChefIngredientRequestsViewModel>();

            // The converter turns the response DTO into the view model the controller, popup and
            // helps-count area read.
            return new OperationResult<ChefIngredientRequestsViewModel>(_requestsModelConverter.Convert(operationResult.Result));
        }

        public async Task<IOperationResult<bool>> AcceptHelpFriendRequestAsync(ChefHelpFriendsTableItemViewModel request,
            IViewContext viewContext, CancellationToken token)
        {
            // Accept builds its own strategy instead of using CreateNetworkExecutionStrategy
            // because it needs one extra rule. An ApiResponseException with code 55313 runs
            // ExecuteShowErrorPopupCommandAsync, whose message names the ingredient.
            var operationResult = await _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ExecuteIf<ApiResponseException>(e => ExecuteShowErrorPopupCommandAsync(request, viewContext, token), e => e.ErrorCode == 55313)
                .ShowErrorPopupIfRecoverableException(Errors.ChefAcceptIngredientRequestError, viewContext, token)
                .Build<ChefAcceptIngredientRequestResponseDto>()
                .ExecuteAsync(() => _chefApi.AcceptIngredientRequestAsync(request.RequestId), token);

            if (operationResult.IsCancelled || token.IsCancellationRequested)
                return new OperationResult<bool>();
            
            var result = operationResult.Result;
            // The response flag is mapped to a badge type through CardInfo.ToBadgeType. Only that
            // Type is stored, for ItemType.Chef and the returned restaurant id.
            var featuredDockBadgeType = new FeaturedDockTopItem(CardInfo.ToBadgeType(result.featuredDockTopItem.flag_type),
                result.featuredDockTopItem.new_count);
            _featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.Chef, result.restaurantId,
                featuredDockBadgeType.Type);
            
            // The bool says whether the ingredient was actually sent, and the controller shows its
            // notification only when it is true.
            return new OperationResult<bool>(result.isIngredientWasSent);
        }

        public Task<IOperationResult> DeclineHelpFriendRequestAsync(string requestId, IViewContext viewContext, CancellationToken token)
        {
            // Returns the strategy's task directly with no result check here. The caller inspects
            // IsCancelled itself, and 2245 is this call's error-popup code.
            return CreateNetworkExecutionStrategy<object>(2245, viewContext, token)
                .ExecuteAsync(() => _chefApi.DeclineIngredientRequestAsync(requestId), token);
        }
        
        /// <summary>
        /// Rules are registered in a fixed order: connection check, ignore code 410, then the error
        /// popup with the given errorCode. Accept repeats this chain with one extra rule inserted.
        /// </summary>
        private IExecutionStrategy<TDto> CreateNetworkExecutionStrategy<TDto> (int errorCode, IViewContext viewContext, CancellationToken token)
        {
            return _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ShowErrorPopupIfRecoverableException(errorCode, viewContext, token)
                .Build<TDto>();
        }

        private Task ExecuteShowErrorPopupCommandAsync (ChefHelpFriendsTableItemViewModel viewModel, IViewContext viewContext, CancellationToken token)
        {
            // 55313 is passed as the popup's error code, together with a message built for this
            // ingredient.
            return _showErrorPopupCommand.ExecuteAsync(55313,
                viewContext, token, CreateAcceptExpiredPromoIngredientErrorMessage(viewModel.Ingredient.IngredientName));
        }

        private string CreateAcceptExpiredPromoIngredientErrorMessage (string ingredientName)
        {
            // The ingredient name is interpolated as is, so an ingredient named Salt gives "Looks
            // like Salt is no longer tradable...".
            return $"Looks like {ingredientName} is no longer tradable... How about trading something else?";
        }
    }
}
