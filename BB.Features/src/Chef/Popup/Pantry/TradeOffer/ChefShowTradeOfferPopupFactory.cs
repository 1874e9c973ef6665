/*
 * Loads the trade offer popup and a set of ingredient views as one combined operation, then hands
 * the views to the popup together with the requested state. The popup branch also fills each
 * reward option component from the view model's rewards. Each ingredient view is loaded from one
 * shared template and set up from its own view model. After every await, each loading step checks
 * for cancellation and disposes whatever it had already created, returning an empty result to
 * signal cancellation. Every resource is requested with high download priority.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Pantry.TradeOffer.ViewModels;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.Chef.Popup.Pantry.TradeOffer
{
    internal class ChefShowTradeOfferPopupFactory : IChefShowTradeOfferPopupFactory
    {
        private readonly ChefSession _chefSession;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        public ChefShowTradeOfferPopupFactory(
            ChefSession chefSession,
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver, 
            ISetupRewardsComponentCommand setupRewardsComponentCommand)
        {
            _chefSession = chefSession;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        public async Task<IOperationResult<IChefTradeOfferPopup>> CreatePopupAsync(
            ChefTradeOfferPopup.PopupState state,
            ChefTradeOfferViewModel viewModel,
            IViewContext viewContext,
            CancellationToken token)
        {
            string tradeOfferPopupPath = _pathResolver.GetTradeOfferPopupPath(_chefSession.Id);
            // Both loaders are passed to the facade together. The popup is initialized only when
            // the combined result is not cancelled; its Result is a tuple of the popup and the
            // ingredient views set.
            var operationResult = await UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreatePopupAsync(tradeOfferPopupPath, viewModel, viewContext, token),
                () => CreateIngredientViewsSetAsync(viewModel.Ingredients, viewContext, token),
                token);
            // An OperationResult built without a value is the cancellation signal, matching how
            // the private helpers below report it.
            if (operationResult.IsCancelled)
                return new OperationResult<IChefTradeOfferPopup>();
            var (popup, views) = operationResult.Result;
            popup.Initialize(state, views.Views);
            return new OperationResult<IChefTradeOfferPopup>(popup);
        }

        /// <summary>
        /// A single helper keeps the download priority the same for the popup and for every
        /// ingredient view.
        /// </summary>
        private Task<OperationResult<TView>> CreateResourceAsync<TView>(
            string path,
            IViewContext viewContext,
            CancellationToken token) where TView : IContentView =>
            _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.WithHighPriority, viewContext, token);

        private async Task<IOperationResult<IChefTradeOfferPopup>> CreatePopupAsync(
            string tradeOfferPopupPath,
            ChefTradeOfferViewModel viewModel,
            IViewContext viewContext,
            CancellationToken token)
        {
            var resourceResult = await CreateResourceAsync<IChefTradeOfferPopup>(
                tradeOfferPopupPath, viewContext, token);
            // Both checks are needed. The load can finish while the token is cancelled in the
            // meantime; DisposeIfCompleted then releases a view that did load.
            if (resourceResult.IsCancelled || token.IsCancellationRequested)
            {
                resourceResult.DisposeIfCompleted();
                return new OperationResult<IChefTradeOfferPopup>();
            }
            IChefTradeOfferPopup popup = resourceResult.Result;
            // Rewards are matched to RewardOptionComponents by index, so the popup needs at least
            // as many components as the view model has rewards. For example, three rewards use
            // components 0, 1 and 2. Select is lazy, so the setups start when Task.WhenAll
            // enumerates them.
            var tasks = viewModel.Rewards.Select(
                (r, i) => _setupRewardsComponentCommand.ExecuteAsync(popup.RewardOptionComponents[i], r.Rewards, token));
            await Task.WhenAll(tasks);
            // At this point the popup is fully loaded, so a cancellation during reward setup must
            // dispose it instead of returning it.
            if (token.IsCancellationRequested)
            {
                popup.Dispose();
                return new OperationResult<IChefTradeOfferPopup>();
            }
            return new OperationResult<IChefTradeOfferPopup>(popup);
        }

        private async Task<IOperationResult<ViewsSet<IChefTradeOfferIngredientView>>> CreateIngredientViewsSetAsync(
            ChefTradeOfferIngredientViewModel[] ingredientViewModels,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The template path is resolved once, and every ingredient view loads from the same
            // trade-offer template.
            string ingredientTemplatePath = _pathResolver.GetIngredientTemplatePath(
                _chefSession.Id,
                Chef.Common.ChefIngredientTemplateType.TradeOffer);
            // Builds one creation per view model and wraps each as a deferred function, so the
            // facade decides when to start them.
            var getOperations = ingredientViewModels.SelectArray(
                i => CreateIngredientViewAsync(i, ingredientTemplatePath, viewContext, token))
                .WrapTasksWithFunc();
            var operationResult = await UnitOfWork.TransactionsFacade
                .CreateAllOrDisposeAsync(token, getOperations);
            if (operationResult.IsCancelled)
                return new OperationResult<ViewsSet<IChefTradeOfferIngredientView>>();
            return new OperationResult<ViewsSet<IChefTradeOfferIngredientView>>(
                new ViewsSet<IChefTradeOfferIngredientView>(operationResult.Result));
        }
        
        private async Task<IOperationResult<IChefTradeOfferIngredientView>> CreateIngredientViewAsync(
            ChefTradeOfferIngredientViewModel viewModel,
            string path,
            IViewContext viewContext,
            CancellationToken token)
        {
            var resourceResult = await CreateResourceAsync<IChefTradeOfferIngredientView>(
                path, viewContext, token);
            if (resourceResult.IsCancelled || token.IsCancellationRequested)
            {
                resourceResult.DisposeIfCompleted();
                return new OperationResult<IChefTradeOfferIngredientView>();
            }
            IChefTradeOfferIngredientView view = resourceResult.Result;
            // Setup runs only on a successfully loaded view, never on a cancelled result.
            view.Setup(viewModel);
            return new OperationResult<IChefTradeOfferIngredientView>(view);
        }
    }
}
