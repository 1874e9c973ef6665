/*
 * Builds the garden ingredient info popup in two variants and returns it in an operation result,
 * which is left empty when creation is cancelled. The planting variant loads the popup view and
 * preloads the dish template. It then fills a table component with one planting row per seed view
 * model, opened at the selected seed. The removing variant creates the popup, its content page,
 * the ingredient image and the dish views through TransactionsFacade.CreateAllOrDisposeAsync, then
 * wires them together. Views loaded asynchronously go through CreateViewAsync, while views that
 * the table bindings make later are created synchronously through the UI factory.
 */
namespace BB.Features.Chef.Popup.Garden.IngredientInfoPopup
{
    using Monosyne.MVC;
    using Monosyne.Scene.V3;
    using BB;
    using BB.Assets;
    using BB.Controllers;
    using BB.Features.Chef.Common;
    using BB.Features.Chef.Domain.Sessions;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Chef.Popup.Garden.IngredientInfoPopup.PlantingContentTableComponent;
    using BB.Features.Chef.Popup.IngredientInfoPopup;
    using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
    using BB.Features.Resources;
    using BB.Features.Resources.Remote;
    using BB.Features.Resources.Remote.Commands;
    using BB.Features.Resources.Remote.Models;
    using BB.UI.ModelView;
    using BB.UnitOfWork;
    using BB.Utils;
    using Core;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using TaskCreator = System.Func<System.Threading.Tasks.Task<Core.OperationResult<BB.Features.Chef.Popup.IngredientInfoPopup.IChefDishIngredientInfoPopupView>>>;

    internal class ChefGardenIngredientInfoPopupFactory : IChefGardenIngredientInfoPopupFactory
    {
        /// <summary>
        /// Upper bound on dish views per ingredient page. It caps the dish views created eagerly
        /// and is the capacity of each planting row's dish binding.
        /// </summary>
        private const int MaxDishesCount = 6;
        /// <summary>
        /// Initial capacity for planting rows in the binding built by CreateBinding.
        /// </summary>
        private const int MaxPlantingViewsVisible = 2;

        private readonly Func<ContainerNode, IChefGardenIngredientInfoPlantingContentTableComponent> _tableComponentFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;

        public ChefGardenIngredientInfoPopupFactory(
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver pathResolver,
            ChefSession chefSession,
            IUiFactory uiFactory,
            Func<ContainerNode, IChefGardenIngredientInfoPlantingContentTableComponent> tableComponentFactory,
            IDownloadRemoteResourceCommand downloadRemoteResourceCommand)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _uiFactory = uiFactory;
            _tableComponentFactory = tableComponentFactory;
            _downloadRemoteResourceCommand = downloadRemoteResourceCommand;
        }

        public async Task<IOperationResult<IChefGardenIngredientInfoPopup>> CreatePlantingPopupAsync(
            int selectedSeedId,
            IReadOnlyList<ChefGardenIngredientInfoPlantingContentViewModel> viewModels,
            IViewContext viewContext,
            CancellationToken token)
        {
            var createViewsOperation = await CreatePopupViewAsync(viewContext, token);
            // A view that finished loading still has to be disposed when the token fires
            // afterwards, since nothing else owns it yet.
            if (createViewsOperation.IsCancelled || token.IsCancellationRequested)
            {
                createViewsOperation.DisposeIfCompleted();
                return new OperationResult<IChefGardenIngredientInfoPopup>();
            }

            // A failed dish template download aborts creation the same way cancellation does: the
            // loaded popup view is disposed and an empty result is returned.
            if (!await TryPreloadResourcesAsync(token) || token.IsCancellationRequested)
            {
                createViewsOperation.DisposeIfCompleted();
                return new OperationResult<IChefGardenIngredientInfoPopup>();
            }

            var popupView = createViewsOperation.Result;
            // The table is built inside the popup's content node, so it can only be created once
            // the popup view exists.
            var tableComponent = _tableComponentFactory(popupView.Content);
            // This is the index of the row whose seed id matches selectedSeedId, and the table
            // opens at that column. For seeds with ids 4, 7 and 9 and a selectedSeedId of 7, the
            // index is 1.
            var selectedIndex = viewModels.IndexOf(vm => vm.Seed.Id == selectedSeedId);
            var binding = CreateBinding();

            // Initialize installs the row binding and the starting column before UpdateDataModel
            // supplies the view models.
            tableComponent.Initialize(binding, initialColumnIndex: selectedIndex);
            tableComponent.UpdateDataModel(viewModels);
            // The title ingredient is looked up by the selected seed id, so seed ids serve as keys
            // into AllIngredients.
            popupView.Setup(tableComponent, _chefSession.Restaurant.AllIngredients[selectedSeedId]);

            return new OperationResult<IChefGardenIngredientInfoPopup>(popupView);
        }

        public async Task<IOperationResult<IChefGardenIngredientInfoPopup>> CreateRemovingPopupAsync(
            ChefGardenIngredientInfoRemovingContentViewModel viewModel,
            IViewContext viewContext,
            CancellationToken token)
        {
            // The four creators share the caller's token, and on success their results come back
            // as one tuple in the same order.
            var operation = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => CreatePopupViewAsync(viewContext, token),
                () => CreateRemovingContentViewAsync(viewContext, token),
                () => CreateIngredientImageAsync(viewModel.Spot.Seed.Id, viewContext, token),
                () => CreateDishesBindingAsync(viewModel.DishesTableModel.ItemsCount, viewContext, token),
                token);

            // Only cancellation is checked here, and the tuple is used right after.
            if (operation.IsCancelled)
            {
                return new OperationResult<IChefGardenIngredientInfoPopup>();
            }

            var (popupView, contentView, ingredientView, dishesBinding) = operation.Result;

            // The content page is filled with the image, the dish binding and the spot data before
            // it is handed to the popup.
            contentView.Setup(ingredientView, dishesBinding, viewModel);
            popupView.Setup(contentView, _chefSession.Restaurant.AllIngredients[viewModel.Spot.Seed.Id]);

            return new OperationResult<IChefGardenIngredientInfoPopup>(popupView);
        }

        /// <summary>
        /// Creates up to MaxDishesCount dish views ahead of time and builds a binding that starts
        /// with them as its initial views. The binding's factory makes any further dish views
        /// synchronously from the same template path. If creating the initial views is cancelled,
        /// an empty result is returned and no binding is built.
        /// </summary>
        private async Task<OperationResult<IDataViewBinding>> CreateDishesBindingAsync(int dishesCount, IViewContext viewContext, CancellationToken token)
        {
            var dishViewsOperation = await TransactionsFacade.CreateAllOrDisposeAsync(token, GetCreateDishViewFuncs(dishesCount, viewContext, token));

            if (dishViewsOperation.IsCancelled)
            {
                return new OperationResult<IDataViewBinding>();
            }

            var dishViews = dishViewsOperation.Result;
            return new OperationResult<IDataViewBinding>(
                new TableNodeBindingBuilder()
                    .Add<ChefDishIngredientInfoPopupViewModel, ChefDishIngredientInfoPopupView>(
                        factory: () => _uiFactory.Create<ChefDishIngredientInfoPopupView>(
                            path: _pathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup)),
                            initialViews: dishViews)
                    .Build());
        }

        private TaskCreator[] GetCreateDishViewFuncs(int dishesCount, IViewContext viewContext, CancellationToken token)
        {
            // For example, 9 dishes give 6 creators, 3 dishes give 3, and 0 dishes give an empty
            // array.
            var viewsToCreate = Math.Min(MaxDishesCount, dishesCount);
            var createViewFuncs = new TaskCreator[viewsToCreate];

            for (var i = 0; i < viewsToCreate; i++)
            {
                // Each lambda starts its load only when it is invoked, so the array holds pending
                // work rather than running tasks.
                createViewFuncs[i] = () => CreateDishViewAsync(viewContext, token);
            }

            return createViewFuncs;
        }

        private Task<OperationResult<IChefGardenIngredientInfoPopup>> CreatePopupViewAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var path = _pathResolver.GetGardenIngredientInfoPopupPath(_chefSession.Id);
            return CreateViewAsync<IChefGardenIngredientInfoPopup>(path, viewContext, token);
        }

        private Task<OperationResult<IChefGardenIngredientInfoRemovingContentView>> CreateRemovingContentViewAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var path = _pathResolver.GetGardenIngredientInfoRemovingContentPath(_chefSession.Id);
            return CreateViewAsync<IChefGardenIngredientInfoRemovingContentView>(path, viewContext, token);
        }

        private Task<OperationResult<RemoteResourceContentView>> CreateIngredientImageAsync(
            int ingredientId,
            IViewContext viewContext,
            CancellationToken token)
        {
            var path = _pathResolver.GetIngredientImagePath(_chefSession.Id, ingredientId, ChefResourceSize.Large);
            return CreateViewAsync<RemoteResourceContentView>(path, viewContext, token);
        }

        private Task<OperationResult<IChefDishIngredientInfoPopupView>> CreateDishViewAsync(
            IViewContext viewContext,
            CancellationToken token)
        {
            var path = _pathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup);
            return CreateViewAsync<IChefDishIngredientInfoPopupView>(path, viewContext, token);
        }

        /// <summary>
        /// Every asynchronous view load in this class passes through here, at high download
        /// priority and with the caller's view context and token.
        /// </summary>
        private Task<OperationResult<TView>> CreateViewAsync<TView>(
            string path,
            IViewContext viewContext,
            CancellationToken token)
            where TView : IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(
                path,
                DownloadSettings.WithHighPriority,
                viewContext,
                token);
        }

        /// <summary>
        /// Downloads the dish template by its content node key and reports success as a bool.
        /// Planting rows create dish views synchronously from this same path through _uiFactory, so
        /// the template is fetched before any row is built.
        /// </summary>
        private Task<bool> TryPreloadResourcesAsync(CancellationToken token)
        {
            var path = _pathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup);
            var key = ResourceMetadataUtils.GetContentNodeKey(path);
            return _downloadRemoteResourceCommand.DownloadAsync(key, DownloadSettings.WithHighPriority, token);
        }

        private IDataViewBinding CreateBinding()
        {
            return new TableNodeBindingBuilder()
                .Add<ChefGardenIngredientInfoPlantingContentViewModel, ChefGardenIngredientInfoPlantingContentView>(
                    factory: CreatePlantingContentView,
                    initialCapacity: MaxPlantingViewsVisible)
                .Build();
        }

        /// <summary>
        /// This is the factory for planting rows. It creates the view synchronously from the
        /// planting content template and gives it a dish binding of its own.
        /// </summary>
        private IScrollItem CreatePlantingContentView()
        {
            var path = _pathResolver.GetGardenIngredientInfoPlantingContentPath(_chefSession.Id);
            var view = _uiFactory.Create<ChefGardenIngredientInfoPlantingContentView>(path);
            view.Initialize(CreateContentBinding());
            return view;
        }

        /// <summary>
        /// Each call returns a new binding whose dish views come from the template fetched in
        /// TryPreloadResourcesAsync, with capacity MaxDishesCount.
        /// </summary>
        private IDataViewBinding CreateContentBinding()
        {
            var dishTemplatePath = _pathResolver.GetDishTemplatePath(_chefSession.Id, ChefDishTemplateType.IngredientInfoPopup);
            return new TableNodeBindingBuilder()
                .Add<ChefDishIngredientInfoPopupViewModel, ChefDishIngredientInfoPopupView>(
                    factory: () => _uiFactory.Create<ChefDishIngredientInfoPopupView>(
                        path: dishTemplatePath),
                    MaxDishesCount)
                .Build();
        }
    }
}
