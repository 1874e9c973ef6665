/*
 * Builds the network execution strategies for cooking a single dish and several dishes at once.
 * Both variants share one chain from Create and differ only in their result type and the error
 * value passed to the recoverable-error popup step. An ApiResponseException with code 55117
 * triggers a dedicated handler that shows an error popup for that code and then calls CloseChef on
 * the navigation service.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB.Execution;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.ErrorHandling;
using BB.Controllers;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class RequestChefCookExecutionStrategyFactory : IRequestChefCookExecutionStrategyFactory
    {
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefNavigationService _navigationService;
        private readonly IShowErrorPopupCommand _showErrorPopupCommand;

        public RequestChefCookExecutionStrategyFactory(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefNavigationService navigationService,
            IShowErrorPopupCommand showErrorPopupCommand)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _navigationService = navigationService;
            _showErrorPopupCommand = showErrorPopupCommand;
        }

        public IExecutionStrategy<ChefCookResponseDto> CreateForSingleCook(IViewContext viewContext, CancellationToken token)
        {
            // 2204 is the value passed to ShowErrorPopupIfRecoverableException for the single-cook
            // request.
            return Create<ChefCookResponseDto>(2204, viewContext, token);
        }

        public IExecutionStrategy<ChefMultipleCookResponseDto> CreateForMultipleCook(IViewContext viewContext, CancellationToken token)
        {
            // Same chain as single cook, but with 2236 as the popup error value and
            // ChefMultipleCookResponseDto as the result type.
            return Create<ChefMultipleCookResponseDto>(2236, viewContext, token);
        }

        private async Task HandleNotEnoughIngredientsErrorAsync(IViewContext viewContext, CancellationToken token)
        {
            // The popup is awaited before CloseChef, so the chef is closed only after the popup
            // command's ExecuteAsync finishes; the command receives an empty string and null for
            // its last two arguments.
            await _showErrorPopupCommand.ExecuteAsync(55117, viewContext, token, "", null);
            _navigationService.CloseChef();
        }
        
        /// <summary>
        /// error only feeds the recoverable-error popup step; the 410 ignore and the 55117 handler
        /// are the same for every strategy this factory makes.
        /// </summary>
        private IExecutionStrategy<T> Create<T>(int error, IViewContext viewContext, CancellationToken token)
        {
            // The ExecuteIf handler ignores the exception it receives and uses the viewContext and
            // token captured from this Create call.
            return _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410)
                .ExecuteIf<ApiResponseException>(e => HandleNotEnoughIngredientsErrorAsync(viewContext, token),
                    e => e.ErrorCode == 55117)
                .ShowErrorPopupIfRecoverableException(error, viewContext, token)
                .Build<T>();
        }
    }
}
