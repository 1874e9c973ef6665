/*
 * Turns a list of reward models into one or more chef new-ingredients popups. ExecuteAsync first
 * sorts the rewards. Any reward that contains a chef ingredient selects the from-chest flow;
 * otherwise rewards that are themselves chef ingredients select the not-from-chest flow; if
 * neither is found, an error is logged. It then downloads the popup assets behind a spinner
 * overlay. Only if that load succeeds and the parent controller's stop token is not cancelled does
 * it create the matching popup controller. The from-chest flow loads a second set of chest assets,
 * then shows one popup per chest model in turn, filling in pantry amounts first when a model has
 * shuffles.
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
using BB.Features.Chef.External.NewIngredients.Common;
using BB.Features.Chef.External.NewIngredients.FromChest;
using BB.Features.Chef.External.NewIngredients.Infrastructure;
using BB.Features.Chef.External.NewIngredients.NotFromChest;
using BB.Features.Chef.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt.Components;
using BB.Utils;
using Monosyne;
using XLog;

namespace BB.Features.Chef.External.NewIngredients
{
    internal class HandleNewIngredientsRewardsCommand : IHandleNewIngredientsRewardsCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(HandleNewIngredientsRewardsCommand));

        private readonly IOverlayFactory _overlayFactory;
        /// <summary>
        /// Builds a loader for a given set of content node keys; LoadAssetsAsync calls it for every
        /// load instead of keeping a loader.
        /// </summary>
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefNewIngredientsPopupResourcesPathsProvider _chefNewIngredientsPopupResourcesPathsProvider;
        private readonly IChefNewIngredientsPopupModelProvider _popupModelProvider;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// Looks up pantry amounts for picked ingredients; only the from-chest flow uses it, and
        /// only for models with shuffles.
        /// </summary>
        private readonly FromChest.IChefGetInventoryIngredientsCommand _getInventoryIngredientsCommand;

        public HandleNewIngredientsRewardsCommand(
            IOverlayFactory overlayFactory,
            Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
            IChefNewIngredientsPopupResourcesPathsProvider chefNewIngredientsPopupResourcesPathsProvider,
            IChefNewIngredientsPopupModelProvider popupModelProvider,
            ICreateControllerCommand createControllerCommand,
            FromChest.IChefGetInventoryIngredientsCommand getInventoryIngredientsCommand)
        {
            _overlayFactory = overlayFactory;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _chefNewIngredientsPopupResourcesPathsProvider = chefNewIngredientsPopupResourcesPathsProvider;
            _popupModelProvider = popupModelProvider;
            _createControllerCommand = createControllerCommand;
            _getInventoryIngredientsCommand = getInventoryIngredientsCommand;
        }

        /// <summary>
        /// The parent controller's stop token governs the whole run: it is checked after each
        /// awaited download or inventory lookup, and once it is cancelled nothing more is shown.
        /// Settings are passed unchanged to every popup created.
        /// </summary>
        public async Task ExecuteAsync(ControllerBase parentController,
            IViewContext viewContext,
            IReadOnlyList<RewardModel> rewards,
            ChefNewIngredientsPopupSettings settings)
        {
            if (TryGetIngredientsRewards(rewards, out var chefId, out var popupType, out var chefRewards))
            {
                var isDownloaded = await DownloadPopupAsync(chefId, popupType, viewContext, parentController.StopToken);
                // Checked before the load result, so a cancelled run returns without showing
                // anything even if the download reported success.
                if (parentController.StopToken.IsCancellationRequested)
                    return;

                // A failed download ends the flow with no popup and no log entry here.
                if (!isDownloaded) return;

                // ChefNewIngredientsPopupType.Unknown cannot reach this switch, because
                // TryGetIngredientsRewards returns false whenever it sets that value.
                switch (popupType)
                {
                    case ChefNewIngredientsPopupType.NotFromChest:
                        await ShowNewIngredientsNotFromChestPopupAsync(parentController, viewContext, chefRewards,
                            settings, chefId);
                        break;
                    case ChefNewIngredientsPopupType.FromChest:
                        await ShowNewIngredientsFromChestPopupAsync(parentController, viewContext, chefRewards,
                            settings, chefId, parentController.StopToken);
                        break;
                }
            }
            else
                await HandleInvalidRewardsAsync();
        }

        /// <summary>
        /// Logs the error in every build; in DEBUG builds DebugHandleInvalidRewards then throws, so
        /// ExecuteAsync returns a faulted task.
        /// </summary>
        private static Task HandleInvalidRewardsAsync()
        {
            const string message = "No ingredient rewards found";
            Log.Error(message);
            DebugHandleInvalidRewards(message);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds where
        /// DEBUG is not defined, so those builds only log.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DebugHandleInvalidRewards(string message)
        {
            throw new ArgumentException(message);
        }

        /// <summary>
        /// Containers are tried first, so a list holding both chest containers and loose
        /// ingredients is treated as FromChest and only the containers are kept. For FromChest the
        /// chef id comes from the first chef ingredient inside the containers' options; for
        /// NotFromChest it comes from the first ingredient reward. Other entries are not checked
        /// for a different chef. Example: rewards [coins, chest holding an ingredient of chef 7]
        /// give FromChest, chefId 7 and chefRewards [chest].
        /// </summary>
        private static bool TryGetIngredientsRewards(
            IReadOnlyList<RewardModel> rewards,
            out int chefId,
            out ChefNewIngredientsPopupType popupType,
            out IReadOnlyList<RewardModel> chefRewards)
        {
            if (TryGetRewardContainers(rewards, out chefRewards))
            {
                popupType = ChefNewIngredientsPopupType.FromChest;
                chefId = chefRewards.SelectMany(r => r.Options.Rewards).First(r => r.IsChefIngredient()).Options
                    .ChefId;
                return true;
            }

            if (TryGetIngredients(rewards, out chefRewards))
            {
                popupType = ChefNewIngredientsPopupType.NotFromChest;
                chefId = chefRewards[0].Options.ChefId;
                return true;
            }

            popupType = ChefNewIngredientsPopupType.Unknown;
            chefId = 0;
            return false;
        }

        private static bool TryGetRewardContainers(IReadOnlyList<RewardModel> rewards,
            out IReadOnlyList<RewardModel> containers)
        {
            // ToList runs the filter once, so Count and every later enumeration see the same list.
            containers = rewards.Where(r => r.ContainsChefIngredient()).ToList();
            return containers.Count > 0;
        }

        private static bool TryGetIngredients(IReadOnlyList<RewardModel> rewards,
            out IReadOnlyList<RewardModel> ingredients)
        {
            ingredients = rewards.Where(r => r.IsChefIngredient()).ToList();
            return ingredients.Count > 0;
        }

        private async Task<bool> DownloadPopupAsync(int chefId,
            ChefNewIngredientsPopupType popupType,
            IViewContext viewContext,
            CancellationToken stopToken)
        {
            // The spinner overlay is disposed when the using block ends, so it goes away after the
            // load completes, returns false or throws.
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var resourcesPaths = _chefNewIngredientsPopupResourcesPathsProvider.GetPaths(chefId, popupType);
                var assetsLoadResult = await LoadAssetsAsync(resourcesPaths, viewContext, stopToken);

                return assetsLoadResult;
            }
        }

        private Task<bool> LoadAssetsAsync(IEnumerable<string> resourcesPaths,
            IViewContext viewContext,
            CancellationToken stopToken)
        {
            // Each resource path is turned into its content node key, and a fresh loader is built
            // for exactly those keys. The load runs with high download priority and is given the
            // stop token.
            var contentNodeKeys = resourcesPaths.Select(ResourceMetadataUtils.GetContentNodeKey).ToArray();
            var assetLoader = _chefAssetLoaderFactory(contentNodeKeys);

            return assetLoader.LoadAssetsAsync(DownloadSettings.WithHighPriority, viewContext, stopToken);
        }

        /// <summary>
        /// Builds a single popup model from all ingredient rewards and creates one
        /// ChefNewIngredientsPopupController under the parent; no stop token is passed to this
        /// creation call.
        /// </summary>
        private async Task ShowNewIngredientsNotFromChestPopupAsync(ControllerBase parentController,
            IViewContext viewContext,
            IReadOnlyList<RewardModel> chefRewards,
            ChefNewIngredientsPopupSettings settings,
            int chefId)
        {
            var popupModel = _popupModelProvider.GetIngredientsModel(chefRewards);
            var parameters = new ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsPopupModel>(
                popupModel, settings, chefId);

            await _createControllerCommand.CreateAndAddControllerAsync<ChefNewIngredientsPopupController,
                ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsPopupModel>,
                Unit>(parentController, parameters, viewContext: viewContext);
        }

        /// <summary>
        /// Chest-specific assets are loaded here, after the popup assets already fetched in
        /// ExecuteAsync, and this second load runs without the spinner overlay. If it fails,
        /// nothing is shown. Otherwise the chest models are handled strictly in order, and each
        /// popup creation is awaited before the next model is prepared.
        /// </summary>
        private async Task ShowNewIngredientsFromChestPopupAsync(ControllerBase parentController,
            IViewContext viewContext,
            IReadOnlyList<RewardModel> chefRewards,
            ChefNewIngredientsPopupSettings settings,
            int chefId,
            CancellationToken stopToken)
        {
            var chestedPopupModels = _popupModelProvider.GetChestModels(chefRewards);

            // Chest groups from every model are gathered, so one load covers all the popups that
            // follow.
            var resourcesPaths =
                _chefNewIngredientsPopupResourcesPathsProvider.GetChestPaths(chefId,
                    chestedPopupModels.SelectMany(m => m.ChestsGroups));
            var assetsLoadResult = await LoadAssetsAsync(resourcesPaths, viewContext, stopToken);

            if (stopToken.IsCancellationRequested)
                return;

            if (assetsLoadResult)
            {
                // An index loop is used because the shuffle branch needs i to pick out this model
                // and the ones after it.
                for (var i = 0; i < chestedPopupModels.Count; i++)
                {
                    var chestedPopupModel = chestedPopupModels[i];
                    var chestedParameters =
                        new ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsFromChestPopupModel>(
                            chestedPopupModel, settings, chefId);

                    if (chestedPopupModel.ShufflesModel.HasShuffles)
                    {
                        // Picked ingredients from the current model and every later model are
                        // collected, not just this one's; the query is deferred until it is
                        // enumerated. Example with three models and i = 1: models 1 and 2
                        // contribute, model 0 does not.
                        var pickedIngredients = chestedPopupModels.Where((_, index) => index >= i)
                            .SelectMany(c => c.SummaryIngredients)
                            .Select(m => m.Model.PickedIngredientModel);

                        var shuffleResult =
                            await _getInventoryIngredientsCommand.ExecuteAsync(chefId, pickedIngredients, stopToken);
                        if (stopToken.IsCancellationRequested) return;

                        // When the lookup does not complete, the popup is still shown with the
                        // pantry amounts left as they were.
                        if (shuffleResult.IsCompleted)
                        {
                            var ingredientsInPantry = shuffleResult.Result;
                            // Each summary ingredient's pantry amount is read from the result by
                            // its ingredient id, and the whole result is also stored on the model.
                            chestedPopupModel.SummaryIngredients.ForEach(vm =>
                                vm.Model.AmountInPantry = ingredientsInPantry[vm.Model.IngredientId]);
                            chestedPopupModel.IngredientsInPantry = ingredientsInPantry;
                        }
                    }

                    await CreateAndAddPopupControllerAsync<ChefChestedNewIngredientsWithTooltipsPopupController>(
                        parentController, chestedParameters, viewContext, stopToken);
                }
            }
        }

        /// <summary>
        /// Every from-chest popup goes through this helper, which fixes the parameter type and
        /// passes the stop token on, unlike the not-from-chest creation call.
        /// </summary>
        private Task CreateAndAddPopupControllerAsync<TController>(ControllerBase parentController,
            ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsFromChestPopupModel> parameters,
            IViewContext viewContext,
            CancellationToken stopToken) where TController : ControllerWithResultBase
        {
            return _createControllerCommand.CreateAndAddControllerAsync<TController,
                ChefNewIngredientsPopupControllerParameters<ChefNewIngredientsFromChestPopupModel>,
                Unit>(parentController, parameters, viewContext: viewContext, stopToken: stopToken);
        }
    }
}
