/*
 * Builds disposable chef tip views from downloaded resources and hands them back in an
 * OperationResult. Each public CreateAsync overload works the same way: it resolves a resource
 * path from the tip model's chef id, asks the create-resource command for the typed view, and
 * calls Configure on it with the model. Dish tips are the complex case. They first get a dish
 * sub-view and, for DishProgressedNotReady tips, an ingredient sub-view, both attached before
 * Configure. If either sub-view step fails, the main view is disposed. Any view that is returned
 * belongs to the caller.
 */
using BB.Features.Resources.Remote.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Models;
using BB.Features.Chef.Infrastructure;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
    internal class ChefTipViewFactory : IChefTipViewFactory
    {
        public ChefTipViewFactory(
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IErrorHandler errorHandler
        )
        {
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Dish tip. The main view is loaded from the tip path for this chef and owner, then the
        /// dish sub-view, then the ingredient sub-view if the type needs one. A result with no view
        /// comes back on cancellation or when any sub-view cannot be made.
        /// </summary>
        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefDishExternalTipModel tipModel,
            ChefTipOwner tipOwner,
            CancellationToken stopToken
        )
        {
            var chefId = tipModel.ChefId;
            var tipPath = _pathResolver.GetTipPath(chefId, tipOwner);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefDishTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            // Only cancellation is checked here, and nothing is disposed on this early return.
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;

            // The dish sub-view uses the same token. The main view is already loaded at this
            // point, so any outcome other than completed disposes it before returning an empty
            // result.
            var createDishViewResult = await CreateDishViewAsync(chefId, tipModel, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createDishViewResult.IsCompleted)
            {
                view.WithDishView(createDishViewResult.Result);
            }
            else
            {
                view.Dispose();
                return new OperationResult<IChefTipView>();
            }

            // Only DishProgressedNotReady tips get an ingredient sub-view. A dish with no usable
            // first missing ingredient makes the whole tip fail, and the main view is disposed.
            if (tipModel.Type == ChefDishTipType.DishProgressedNotReady)
            {
                var createIngredientViewResult = await CreateIngredientViewAsync(chefId, tipModel.Dish, stopToken)
                    .ThenDisposeResultIfCancelledAsync(stopToken);
                if (createIngredientViewResult.IsCompleted)
                {
                    view.WithIngredientView(createIngredientViewResult.Result);
                }
                else
                {
                    view.Dispose();
                    return new OperationResult<IChefTipView>();
                }
            }

            // Configure runs last, after every sub-view this tip type needs has been attached.
            view.Configure(tipModel);

            // From here the caller holds the view and is responsible for disposing it.
            return new OperationResult<IChefTipView>(view);
        }

        /// <summary>
        /// Garden tip. It uses the same chef-and-owner path lookup as dish tips but has no
        /// sub-views, so the view is configured straight after loading.
        /// </summary>
        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefGardenExternalTipModel tipModel,
            ChefTipOwner tipOwner,
            CancellationToken stopToken
        )
        {
            var tipPath = _pathResolver.GetTipPath(tipModel.ChefId, tipOwner);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefGardenTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        /// <summary>
        /// The mission overloads below differ only in the path resolver method and the view type.
        /// None of them takes a tip owner.
        /// </summary>
        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionCoolOffExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            var tipPath = _pathResolver.GetMissionCoolOffTipPath(tipModel.ChefId);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionCoolOffTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionStartedExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            var tipPath = _pathResolver.GetMissionStartedTipPath(tipModel.ChefId);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionStartedTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionProgressionExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            // The path depends on the tip's Type as well as the chef id, so different progression
            // types can load different resources.
            var tipPath = _pathResolver.GetMissionProgressionTipPath(tipModel.ChefId, tipModel.Type);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionProgressionTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);

            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionProgressionReadyToCollectExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            // Uses the same progression path lookup as the overload above, keyed by chef id and
            // Type, but loads the ready-to-collect view type.
            var tipPath = _pathResolver.GetMissionProgressionTipPath(tipModel.ChefId, tipModel.Type);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionProgressionReadyToCollectTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);

            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);
            
            return new OperationResult<IChefTipView>(view);
        }

        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionReadyToCollectExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            var tipPath = _pathResolver.GetMissionReadyToCollectTipPath(tipModel.ChefId);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionReadyToCollectTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        public async Task<OperationResult<IChefTipView>> CreateAsync(
            ChefMissionNewBasketChaseExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            var tipPath = _pathResolver.GetMissionNewBasketChaseTipPath(tipModel.ChefId);
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefMissionNewBasketChaseTipView>(tipPath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            if (createViewResult.IsCancelled)
            {
                return new OperationResult<IChefTipView>();
            }

            var view = createViewResult.Result;
            view.Configure(tipModel);

            return new OperationResult<IChefTipView>(view);
        }

        /// <summary>
        /// Used instead of the regular dish view model when the dish has a Special entry, and shows
        /// its banner. isReadyToCook is false only for DishProgressedNotReady and true for every
        /// other tip type.
        /// </summary>
        private static ChefTipSpecialDishViewModel CreateSpecialDishViewModel(ChefDishExternalTipModel tipModel)
        {
            var dishModel = tipModel.Dish;

            return new ChefTipSpecialDishViewModel(
                dishModel.Special.DishBanner,
                isReadyToCook: tipModel.Type != ChefDishTipType.DishProgressedNotReady
            );
        }

        /// <summary>
        /// Loads the room-tip dish template for the chef and gives it either a special-dish or a
        /// regular dish view model. The same result object is returned on both paths, so the caller
        /// judges success by IsCompleted.
        /// </summary>
        private async Task<OperationResult<IChefTipDishView>> CreateDishViewAsync(
            int chefId,
            ChefDishExternalTipModel tipModel,
            CancellationToken stopToken
        )
        {
            var dishTemplatePath = _pathResolver.GetDishTemplatePath(chefId, ChefDishTemplateType.RoomTip);

            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefTipDishView>(dishTemplatePath, DownloadSettings.Default, stopToken)
                .ThenDisposeResultIfCancelledAsync(stopToken);
            // The cancelled result is returned unchanged. The caller then sees it is not completed
            // and disposes its own main view.
            if (createViewResult.IsCancelled)
            {
                return createViewResult;
            }
            
            var view = createViewResult.Result;

            // A dish with a non-null Special gets the banner model. Otherwise a model with the
            // name, reward, promo and image is built.
            if (tipModel.Dish.Special != null)
            {
                view.WithViewModel(CreateSpecialDishViewModel(tipModel));
            }
            else
            {
                var dishViewModel = CreateDishViewModel(chefId, tipModel);
                view.WithViewModel(dishViewModel);
            }

            return createViewResult;
        }

        /// <summary>
        /// The view model is built first. A dish without a usable missing ingredient therefore
        /// returns a result with no view, and no template is requested.
        /// </summary>
        private async Task<OperationResult<IChefTipIngredientView>> CreateIngredientViewAsync(
            int chefId,
            ChefTipDishModel model,
            CancellationToken stopToken
        )
        {
            if (!TryCreateMissingIngredientViewModel(model, out var viewModel))
            {
                return new OperationResult<IChefTipIngredientView>();
            }

            var ingredientTemplatePath =
                _pathResolver.GetIngredientTemplatePath(chefId, ChefIngredientTemplateType.RoomTip);
            // Unlike the other loads, this one has no ThenDisposeResultIfCancelledAsync wrapper.
            // Cancellation is handled by the two checks below.
            var createViewResult = await _createResourceCommand
                .ExecuteAsync<IChefTipIngredientView>(ingredientTemplatePath, DownloadSettings.Default, stopToken);

            if (!createViewResult.IsCompleted)
            {
                return createViewResult;
            }

            // A view that finished loading after the token was cancelled is disposed here, because
            // the caller returns early and never attaches it.
            if (stopToken.IsCancellationRequested)
            {
                createViewResult.Result.Dispose();
                return new OperationResult<IChefTipIngredientView>();
            }

            createViewResult.Result.WithViewModel(viewModel);

            return createViewResult;
        }

        /// <summary>
        /// Builds the regular dish model. promo is true when the dish has a Promo, and rewardPromo
        /// is then its OriginalReward. Example: with no Promo, promo is false and rewardPromo is 0.
        /// isReadyToCook follows the same rule as the special model. The image is the small-size
        /// dish image for this chef and dish id.
        /// </summary>
        private ChefTipDishViewModel CreateDishViewModel(int chefId, ChefDishExternalTipModel tipModel)
        {
            var dishModel = tipModel.Dish;

            var isPercentageTag = tipModel.Type != ChefDishTipType.DishProgressedNotReady;

            return new ChefTipDishViewModel(
                name: dishModel.Name,
                reward: dishModel.Reward,
                promo: dishModel.Promo != null,
                rewardPromo: dishModel.Promo?.OriginalReward ?? 0,
                isReadyToCook: isPercentageTag,
                dishImagePath: _pathResolver.GetDishImagePath(chefId, dishModel.Id, ChefResourceSize.Small)
            );
        }

        /// <summary>
        /// Reads only the first entry of MissingIngredients. A null array, an empty array and a
        /// null first entry are each reported through the error handler with the same code and the
        /// dish id. In all three cases viewModel stays null, so the method returns false.
        /// </summary>
        private bool TryCreateMissingIngredientViewModel(
            ChefTipDishModel dishModel,
            out ChefTipIngredientViewModel viewModel
        )
        {
            viewModel = null;

            if (dishModel.MissingIngredients == null)
            {
                _errorHandler.Handle(new ReportableError(
                    2213,
                    $"{nameof(ChefTipViewFactory)}.{nameof(TryCreateMissingIngredientViewModel)}()" +
                    $": dishModel.MissingIngredients is null, dishId = {dishModel.Id}"
                ));
            }
            else if (dishModel.MissingIngredients.Length == 0)
            {
                _errorHandler.Handle(new ReportableError(
                    2213,
                    $"{nameof(ChefTipViewFactory)}.{nameof(TryCreateMissingIngredientViewModel)}()" +
                    $": dishModel.MissingIngredients is empty, dishId = {dishModel.Id}"
                ));
            }
            else
            {
                var ingredientModel = dishModel.MissingIngredients[0];
                if (ingredientModel == null)
                {
                    _errorHandler.Handle(new ReportableError(
                        2213,
                        $"{nameof(ChefTipViewFactory)}.{nameof(TryCreateMissingIngredientViewModel)}()" +
                        $": dishModel.MissingIngredients[0] is null, dishId = {dishModel.Id}"
                    ));
                }
                else
                {
                    // The image path uses the ingredient's own ChefId, not the chef id the caller
                    // used to resolve the templates.
                    viewModel = new ChefTipIngredientViewModel(
                        ingredientModel,
                        _pathResolver.GetIngredientImagePath(
                            ingredientModel.ChefId,
                            ingredientModel.Id,
                            ChefResourceSize.Small
                        )
                    );
                }
            }

            return viewModel != null;
        }

        /// <summary>
        /// The path resolver supplies every template and image path, the create-resource command
        /// loads views, and the error handler receives missing-ingredient reports.
        /// </summary>
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;
    }
}
