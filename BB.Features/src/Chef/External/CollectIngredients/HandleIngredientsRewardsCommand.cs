/*
 * Turns a list of rewards into a series of ingredient-collection popups shown one after another.
 * ExecuteAsync gets popup models from the model provider and stops if there are none. Otherwise it
 * downloads the popup assets for the first model's chef behind a spinner overlay, then opens a
 * container scope and creates a controller for each model inside it. The chest variants first load
 * their chest assets. The shuffle variant also queries pantry amounts and writes them into its
 * model before its controller is created. The parent controller's StopToken is checked after each
 * asynchronous load, and a cancelled token ends the flow early.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.Infrastructure;
using BB.Features.Chef.External.CollectIngredients.NotFromChest;
using BB.Features.Chef.External.Composition;
using BB.Features.Chef.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Ioc;
using XLog;

namespace BB.Features.Chef.External.CollectIngredients
{
    internal class HandleIngredientsRewardsCommand : IHandleIngredientsRewardsCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("HandleIngredientsRewardsCommand");

        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Builds an asset loader for a given set of content node keys; LoadAssetsAsync creates a
        /// new loader for each batch.
        /// </summary>
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefCollectIngredientsPopupResourcesPathsProvider _chefCollectIngredientsPopupResourcesPathsProvider;
        private readonly IChefCollectIngredientsPopupModelProvider _popupModelProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IChefGetInventoryIngredientsCommand _getInventoryIngredientsCommand;
        private readonly IContainer _container;

        public HandleIngredientsRewardsCommand(
            IOverlayFactory overlayFactory,
            Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
            IChefCollectIngredientsPopupResourcesPathsProvider chefCollectIngredientsPopupResourcesPathsProvider,
            IChefCollectIngredientsPopupModelProvider popupModelProvider,
            ICreateControllerCommand createControllerCommand,
            IChefGetInventoryIngredientsCommand getInventoryIngredientsCommand,
            IContainer container)
        {
            _overlayFactory = overlayFactory;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _chefCollectIngredientsPopupResourcesPathsProvider = chefCollectIngredientsPopupResourcesPathsProvider;
            _popupModelProvider = popupModelProvider;
            _createControllerCommand = createControllerCommand;
            _getInventoryIngredientsCommand = getInventoryIngredientsCommand;
            _container = container;
        }

        public async Task ExecuteAsync(ControllerBase parentController, IViewContext viewContext,
            IReadOnlyList<RewardModel> rewards, ChefCollectIngredientsPopupSettings settings)
        {
            // An empty model list means the rewards held nothing this command can show.
            var popupModels = _popupModelProvider.GetModels(rewards);
            if (!popupModels.Any())
            {
                // Logs an error; in DEBUG builds it also throws, as explained at
                // DebugHandleInvalidRewards.
                HandleInvalidRewards();
                return;
            }

            CancellationToken token = parentController.StopToken;
            // The shared popup assets are downloaded once, for the ChefId of the first model only.
            var success = await DownloadPopupAsync(popupModels.First().ChefId, viewContext, token);
            // If the download was cancelled or failed, no popup is shown at all.
            if (token.IsCancellationRequested || !success)
                return;

            // Every popup controller is created inside this one scope, which is loaded with
            // ChefCollectIngredientsModule and disposed only after the last popup call has
            // returned.
            using (IContainer scope =
                _container.OpenScope("ChefCollectIngredients", (Action<ContainerBuilder>)(builder =>
                    new ChefCollectIngredientsModule().Load(builder))))
            {
                // Models are handled in order, and each popup call is awaited before the next
                // model is processed.
                foreach (ChefCollectIngredientsPopupModelBase model in popupModels)
                {
                    // A model that matches none of these three types is skipped silently, because
                    // the switch has no default branch.
                    switch (model)
                    {
                        case ChefCollectIngredientsPopupModel basicModel:
                            await ShowCollectIngredientsPopupAsync(parentController, viewContext, basicModel,
                                settings, scope);
                            break;
                        case ChefCollectIngredientsFromChestPopupModel fromChestModel:
                            await ShowCollectIngredientsFromChestPopupAsync(
                                parentController, viewContext, fromChestModel, settings, token, scope);
                            break;
                        case ChefCollectIngredientsFromChestWithShufflePopupModel fromChestWithShuffleModel:
                            await ShowCollectIngredientsFromChestWithShufflePopupAsync(
                                parentController, viewContext, fromChestWithShuffleModel,
                                settings, token, scope);
                            break;
                    }
                }
            }
        }

        private static void HandleInvalidRewards()
        {
            var message = "No ingredient rewards found";
            Log.Error(message);
            DebugHandleInvalidRewards(message);
        }

        /// <summary>
        /// Because of the Conditional attribute, the compiler removes calls to this method unless
        /// DEBUG is defined, so only debug builds throw and release builds just log.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DebugHandleInvalidRewards(string message)
        {
            throw new ArgumentException(message);
        }

        private async Task<bool> DownloadPopupAsync(int chefId, IViewContext viewContext, CancellationToken stopToken)
        {
            // The spinner overlay is disposed when the using block exits, whether the load
            // completes or throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                IEnumerable<string> paths = _chefCollectIngredientsPopupResourcesPathsProvider.GetPaths(chefId);
                return await LoadAssetsAsync(paths, viewContext, stopToken);
            }
        }

        private Task<bool> LoadAssetsAsync(IEnumerable<string> resourcesPaths, IViewContext viewContext,
            CancellationToken stopToken)
        {
            // Each resource path is mapped to its content node key, and the loader works with
            // those keys.
            string[] contentKeys = resourcesPaths.Select(ResourceMetadataUtils.GetContentNodeKey).ToArray();
            IChefAssetLoader assetLoader = _chefAssetLoaderFactory.Invoke(contentKeys);
            return assetLoader.LoadAssetsAsync(DownloadSettings.WithHighPriority, viewContext, stopToken);
        }

        private async Task ShowCollectIngredientsPopupAsync(
            ControllerBase parentController, IViewContext viewContext,
            ChefCollectIngredientsPopupModel popupModel, ChefCollectIngredientsPopupSettings settings, IContainer scope)
        {
            var parameters =
                new ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsPopupModel>(popupModel,
                    settings, popupModel.ChefId);

            // Unlike the chest variants, no extra assets are loaded first and no cancellation
            // token is passed to the controller creation.
            await _createControllerCommand
                .CreateAndAddControllerAsync<ChefCollectIngredientsPopupController,
                    ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsPopupModel>, Monosyne.Unit>(
                    parentController, parameters, viewContext: viewContext, container: scope);
        }

        private async Task ShowCollectIngredientsFromChestPopupAsync(
            ControllerBase parentController, IViewContext viewContext,
            ChefCollectIngredientsFromChestPopupModel popupModel, ChefCollectIngredientsPopupSettings settings,
            CancellationToken stopToken, IContainer scope)
        {
            // Chest assets are specific to each model's chest groups, so they are loaded here for
            // each popup rather than in the shared download.
            var resourcesPaths =
                _chefCollectIngredientsPopupResourcesPathsProvider.GetChestPaths(popupModel.ChefId,
                    popupModel.ChestsGroups);
            var success = await LoadAssetsAsync(resourcesPaths, viewContext, stopToken);
            // If chest assets fail to load or the token is cancelled, this popup is skipped and
            // the loop moves on to the next model.
            if (stopToken.IsCancellationRequested || !success)
                return;

            var parameters =
                new ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsFromChestPopupModel>(
                    popupModel, settings, popupModel.ChefId);

            await _createControllerCommand
                .CreateAndAddControllerAsync<ChefCollectIngredientsFromChestPopupController,
                    ChefCollectIngredientsPopupControllerParameters<ChefCollectIngredientsFromChestPopupModel>,
                    Monosyne.Unit>(
                    parentController, parameters, viewContext: viewContext, container: scope, cancellationToken: stopToken);
        }

        private async Task ShowCollectIngredientsFromChestWithShufflePopupAsync(
            ControllerBase parentController, IViewContext viewContext,
            ChefCollectIngredientsFromChestWithShufflePopupModel popupModel, ChefCollectIngredientsPopupSettings settings,
            CancellationToken stopToken, IContainer scope)
        {
            var resourcesPaths =
                _chefCollectIngredientsPopupResourcesPathsProvider.GetChestPaths(popupModel.ChefId,
                    popupModel.ChestsGroups);
            var success = await LoadAssetsAsync(resourcesPaths, viewContext, stopToken);
            if (stopToken.IsCancellationRequested || !success)
                return;

            // Select is deferred, so the picked ingredients are only read when the inventory
            // command enumerates them.
            var pickedIngredients = popupModel.SummaryIngredients.Select(m => m.Model.PickedIngredientModel);
            var ingredientsInPantryResult =
                await _getInventoryIngredientsCommand.ExecuteAsync(parentController, popupModel.ChefId,
                    pickedIngredients, stopToken);
            // Only cancellation stops the popup here; if the inventory query did not complete, the
            // popup is still shown.
            if (stopToken.IsCancellationRequested)
                return;

            var parameters =
                new ChefCollectIngredientsPopupControllerParameters<
                    ChefCollectIngredientsFromChestWithShufflePopupModel>(
                    popupModel, ChefCollectIngredientsPopupSettings.Default, popupModel.ChefId);

            // Pantry amounts are copied into each summary entry and the model only when the query
            // completed; otherwise AmountInPantry keeps its previous value.
            if (ingredientsInPantryResult.IsCompleted)
            {
                var ingredientsInPantry = ingredientsInPantryResult.Result;
                // Each summary entry's amount is looked up in the pantry result by its
                // IngredientId.
                popupModel.SummaryIngredients.ForEach(vm =>
                    vm.Model.AmountInPantry = ingredientsInPantry[vm.Model.IngredientId]);
                popupModel.IngredientsInPantry = ingredientsInPantry;
            }

            await _createControllerCommand
                .CreateAndAddControllerAsync<ChefCollectIngredientsFromChestWithShufflePopupController,
                    ChefCollectIngredientsPopupControllerParameters<
                        ChefCollectIngredientsFromChestWithShufflePopupModel>, Monosyne.Unit>(
                    parentController, parameters, viewContext: viewContext, container: scope, cancellationToken: stopToken);
        }
    }
}
