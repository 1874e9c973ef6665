/*
 * Creates round-summary ingredient views from reward models, each from a remote template chosen by
 * chef id and template type. CreateIngredientsViewAsync loads a container view, then creates one
 * chest-style ingredient per reward in list order and adds each one to the container.
 * CreateScrollableIngredientAsync makes a single standalone scrollable ingredient. Every
 * ingredient path ends in CreateChefIngredientAsync, which loads the template and calls Setup with
 * the reward and its small-size image path. Cancellation at any step returns an empty result.
 */
using BB.Features.Resources.Remote.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.RoomModule.RoundSummary.Views;
using BB.Features.Chef.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using Core;
using Monosyne.Scene;

namespace BB.Features.Chef.External.RoomModule.RoundSummary
{
    public class RoundSummaryChefIngredientRewardsFactory : IRoundSummaryChefIngredientRewardsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public RoundSummaryChefIngredientRewardsFactory(
            ICreateResourceCommand createResourceCommand,
            IChefResourcesPathResolver chefResourcesPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public async Task<OperationResult<IChefIngredientsView>> CreateIngredientsViewAsync(
            IReadOnlyList<RewardModel> rewardModels,
            CancellationToken cancellationToken)
        {
            // The first reward's chef id picks the container template for the whole list; an empty
            // list makes First throw InvalidOperationException.
            var chefId = rewardModels.First().Options.ChefId;

            var containerViewOperation =
                await _createResourceCommand.ExecuteAsync<IChefIngredientsView>(
                    _chefResourcesPathResolver.GetSummaryIngredientsViewPath(chefId),
                    DownloadSettings.Default, cancellationToken);

            if (containerViewOperation.IsCancelled)
            {
                return new OperationResult<IChefIngredientsView>();
            }

            var containerView = containerViewOperation.Result;

            // Ingredients are created one at a time, so they fill container slots in the same
            // order as rewardModels.
            foreach (var rewardModel in rewardModels)
            {
                var ingredientOperation = await CreateChestIngredientAsync(rewardModel, cancellationToken);

                if (ingredientOperation.IsCancelled)
                {
                    // The container is not returned on this path, so it is disposed here before
                    // the empty result goes back.
                    containerView.Dispose();
                    return new OperationResult<IChefIngredientsView>();
                }

                containerView.AddIngredient(ingredientOperation.Result);
            }

            // The original operation is returned because it already carries the container, which
            // is now filled.
            return containerViewOperation;
        }

        public Task<OperationResult<IChefIngredientSummaryView>> CreateScrollableIngredientAsync(
            RewardModel rewardModel,
            CancellationToken cancellationToken = default)
        {
            return CreateIngredientAsync(
                rewardModel,
                ChefIngredientTemplateType.SummaryScrollable,
                cancellationToken);
        }

        private Task<OperationResult<IChefIngredientSummaryView>> CreateChestIngredientAsync(RewardModel rewardModel,
            CancellationToken cancellationToken)
        {
            return CreateIngredientAsync(rewardModel, ChefIngredientTemplateType.SummaryFromChest, cancellationToken);
        }

        private Task<OperationResult<IChefIngredientSummaryView>> CreateIngredientAsync(
            RewardModel rewardModel,
            ChefIngredientTemplateType templateType,
            CancellationToken cancellationToken)
        {
            // Each reward supplies its own chef id, so template and image paths follow that reward
            // rather than the first item of a list.
            var templatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(rewardModel.Options.ChefId, templateType);
            return CreateChefIngredientAsync<IChefIngredientSummaryView>(rewardModel, templatePath, cancellationToken);
        }

        private async Task<OperationResult<IChefIngredientSummaryView>> CreateChefIngredientAsync<T>(
            RewardModel rewardModel,
            string templatePath,
            CancellationToken cancellationToken)
            where T : IChefIngredientSummaryView
        {
            var operationResult = await _createResourceCommand
                .ExecuteAsync<T>(templatePath,
                    DownloadSettings.Default, cancellationToken);

            if (operationResult.IsCancelled)
            {
                return new OperationResult<IChefIngredientSummaryView>();
            }

            // Setup receives the small-size image path built from the reward's chef id and item
            // id.
            operationResult.Result.Setup(rewardModel,
                _chefResourcesPathResolver.GetIngredientImagePath(rewardModel.Options.ChefId, rewardModel.ItemId, ChefResourceSize.Small));

            return new OperationResult<IChefIngredientSummaryView>(operationResult.Result);
        }
    }
}
