/*
 * Builds the ingredient info popup for a chef by downloading remote view resources and wiring them
 * together. The dish template is downloaded first. Then the popup view, its content view, the
 * large ingredient image and a dish table binding are created together in one transaction, each
 * through the same high-priority resource command. Only when that transaction is not cancelled are
 * the parts connected: the content view gets the binding, the image and the ingredient, and the
 * popup gets the content view. A failed preload, a cancelled token or a cancelled transaction
 * yields a result without a popup.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.IngredientInfoPopup;
using BB.Features.Chef.Popup.IngredientInfoPopup.Table;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Commands;
using BB.Features.Resources.Remote.Models;
using BB.UI.ModelView;
using Core;
using Monosyne.MVC;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Chef.External.Bsn.IngredientInfoPopup
{
	internal class ChefNfcIngredientInfoPopupFactory : IChefNfcIngredientInfoPopupFactory
	{
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IChefResourcesPathResolver _pathResolver;
		private readonly IDownloadRemoteResourceCommand _downloadRemoteResourceCommand;
		private readonly IUiFactory _uiFactory;

		public ChefNfcIngredientInfoPopupFactory(ICreateResourceCommand createResourceCommand, IChefResourcesPathResolver pathResolver, IDownloadRemoteResourceCommand downloadRemoteResourceCommand, IUiFactory uiFactory)
		{
			_createResourceCommand = createResourceCommand;
			_pathResolver = pathResolver;
			_downloadRemoteResourceCommand = downloadRemoteResourceCommand;
			_uiFactory = uiFactory;
		}

		public async Task<IOperationResult<IChefNfcIngredientInfoPopup>> CreatePopupAsync(int chefId, ChefIngredientPopupViewModel ingredient, IViewContext viewContext, CancellationToken token)
		{
			// Cancellation is checked again after the preload, so a token cancelled during the
			// download stops creation before any view is requested.
			if (!await TryPreloadResourcesAsync(chefId, token) || token.IsCancellationRequested)
			{
				return new OperationResult<IChefNfcIngredientInfoPopup>();
			}

			var viewsTransactionResult = await BB.UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
				() => CreatePopupViewAsync(chefId, viewContext, token),
				() => CreateContentViewAsync(chefId, viewContext, token),
				() => CreateIngredientImageAsync(chefId, ingredient.Id, viewContext, token),
				() => CreateDishesBindingAsync(chefId, ingredient.Dishes.Count, viewContext, token),
				token);

			if (viewsTransactionResult.IsCancelled)
			{
				return new OperationResult<IChefNfcIngredientInfoPopup>();
			}

			// The tuple order matches the order of the four creation delegates passed above.
			var (popup, contentView, imageView, dishesBinding) = viewsTransactionResult.Result;
			contentView.Setup(dishesBinding, imageView, ingredient);
			popup.Setup(contentView, ingredient);
			return new OperationResult<IChefNfcIngredientInfoPopup>(popup);
		}

		private Task<OperationResult<IChefNfcIngredientInfoContentView>> CreateContentViewAsync(int chefId, IViewContext viewContext, CancellationToken token)
		{
			return CreateViewAsync<IChefNfcIngredientInfoContentView>(_pathResolver.GetChefIngredientInfoPopupContentItemPath(chefId), viewContext, token);
		}

		private Task<OperationResult<RemoteResourceContentView>> CreateIngredientImageAsync(int chefId, int ingredientId, IViewContext viewContext, CancellationToken token)
		{
			var imagePath = _pathResolver.GetIngredientImagePath(chefId, ingredientId, ChefResourceSize.Large);
			return CreateViewAsync<RemoteResourceContentView>(imagePath, viewContext, token);
		}

		private async Task<OperationResult<IDataViewBinding>> CreateDishesBindingAsync(int chefId, int dishesCount, IViewContext viewContext, CancellationToken token)
		{
			// Dish views are created in their own nested transaction, and its cancellation makes
			// this step return an empty result.
			var createDishesResult = await BB.UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(token,
			GetCreateDishViewFuncs(chefId, dishesCount, viewContext, token));

			if (createDishesResult.IsCancelled)
			{
				return new OperationResult<IDataViewBinding>();
			}

			var dishViews = createDishesResult.Result;
			var templatePath = _pathResolver.GetDishTemplatePath(chefId, ChefDishTemplateType.IngredientInfoPopup);
			// The binding receives the preloaded dish views together with a factory lambda. That
			// lambda creates views from the same template path that TryPreloadResourcesAsync
			// downloaded.
			var dishesBinding = new TableNodeBindingBuilder().Add<ChefDishIngredientInfoPopupViewModel, ChefDishIngredientInfoPopupView>(
				() => _uiFactory.Create<ChefDishIngredientInfoPopupView>(templatePath, true), dishViews).Build();
			return new OperationResult<IDataViewBinding>(dishesBinding);
		}

		private System.Func<Task<OperationResult<IChefDishIngredientInfoPopupView>>>[] GetCreateDishViewFuncs(int chefId, int dishesCount, IViewContext viewContext, CancellationToken token)
		{
			// At most six dish views are created up front: 10 dishes give six delegates, 2 dishes
			// give two, and 0 dishes give an empty array.
			var preloadableCount = System.Math.Min(6, dishesCount);
			var createViewFuncs = new System.Func<Task<OperationResult<IChefDishIngredientInfoPopupView>>>[preloadableCount];
			for (int i = 0; i < preloadableCount; i++)
			{
				// Each delegate is stored, not run. The transaction invokes them, and each call
				// creates a separate view from the same dish template.
				createViewFuncs[i] = () => CreateDishViewAsync(chefId, viewContext, token);
			}

			return createViewFuncs;
		}

		private Task<OperationResult<IChefDishIngredientInfoPopupView>> CreateDishViewAsync(int chefId, IViewContext viewContext, CancellationToken token)
		{
			var path = _pathResolver.GetDishTemplatePath(chefId, ChefDishTemplateType.IngredientInfoPopup);
			return CreateViewAsync<IChefDishIngredientInfoPopupView>(path, viewContext, token);
		}

		private Task<OperationResult<IChefNfcIngredientInfoPopup>> CreatePopupViewAsync(int chefId, IViewContext viewContext, CancellationToken token)
		{
			return CreateViewAsync<IChefNfcIngredientInfoPopup>(_pathResolver.GetGardenIngredientInfoPopupPath(chefId), viewContext, token);
		}

		private Task<OperationResult<TView>> CreateViewAsync<TView>(string path, IViewContext viewContext, CancellationToken token) where TView : IContentView
		{
			// Every view in this factory is created through this one call, with high download
			// priority and the caller's view context.
			return _createResourceCommand.ExecuteAsync<TView>(path, DownloadSettings.WithHighPriority, viewContext, token);
		}

		/// <summary>
		/// Only the dish template is downloaded here, and the returned bool decides whether
		/// CreatePopupAsync continues.
		/// </summary>
		private Task<bool> TryPreloadResourcesAsync(int chefId, CancellationToken token)
		{
			var dishTemplateResourceKey = ResourceMetadataUtils.GetContentNodeKey(_pathResolver.GetDishTemplatePath(chefId, ChefDishTemplateType.IngredientInfoPopup));
			return _downloadRemoteResourceCommand.DownloadAsync(dishTemplateResourceKey, DownloadSettings.WithHighPriority, token);
		}
	}
}
