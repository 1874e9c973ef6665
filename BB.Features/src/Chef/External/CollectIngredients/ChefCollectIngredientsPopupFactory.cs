/*
 * Builds the three variants of the chef collect-ingredients popup (plain, from chest, from chest
 * with shuffle). Each public method resolves the popup's resource path from the chef id and popup
 * type, then chains a ViewFactoryFlow: load the popup view, create its ingredient templates and
 * apply the model. For the chest variants the flow also loads one chest view per chest group and
 * passes the collected views to the popup. All paths come from the shared path resolver, and all
 * loading goes through the shared create-resource command.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.External.CollectIngredients.Common;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.External.CollectIngredients.NotFromChest;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Chef.External.CollectIngredients
{
    /// <summary>
    /// Stateless apart from its two injected services, so one instance can serve any number of
    /// popup requests.
    /// </summary>
    internal class ChefCollectIngredientsPopupFactory : IChefCollectIngredientsPopupFactory
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ChefCollectIngredientsPopupFactory(
            IChefResourcesPathResolver chefResourcesPathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public Task<IOperationResult<IChefCollectIngredientsPopup>> CreateCollectPopupAsync(
            ChefCollectIngredientsPopupModel model, IViewContext viewContext, CancellationToken token)
        {
            // The path is resolved before the flow is built, and the loader lambda below captures
            // it.
            var path = _chefResourcesPathResolver.GetCollectIngredientsPopupPath(
                model.ChefId, ChefCollectIngredientsPopupType.NotFromChest);
            return new ViewFactoryFlow<IChefCollectIngredientsPopup>(
                    () => CreatePopupAsync<IChefCollectIngredientsPopup>(path, viewContext, token),
                    token, "Create Ingredients Popup")
                .WithVoid(popup => { CreateIngredientTemplates(popup, model); })
                .RunAsync();
        }

        public Task<IOperationResult<IChefCollectIngredientsFromChestPopup>> CreateCollectFromChestPopupAsync(
            ChefCollectIngredientsFromChestPopupModel model, ChefCollectIngredientsFromChestPopupConfig config,
            bool needAutoClose, IViewContext viewContext, CancellationToken token)
        {
            var path = _chefResourcesPathResolver.GetCollectIngredientsPopupPath(
                model.ChefId, ChefCollectIngredientsPopupType.FromChest);
            return new ViewFactoryFlow<IChefCollectIngredientsFromChestPopup>(
                    () => CreatePopupAsync<IChefCollectIngredientsFromChestPopup>(path, viewContext, token),
                    token, "Create Collect Ingredients From Chest Popup")
                .WithVoid(popup =>
                {
                    // Template creation is chained before the Setup step, so the templates are
                    // created before the chest groups and config are applied.
                    CreateIngredientFromChestTemplates(popup, model, needAutoClose);
                })
                .WithVoid(popup =>
                {
                    popup.Setup(model.ChestsGroups, model.SummaryIngredients, config);
                })
                .WithSubItems(model.ChestsGroups,
                    chestGroup => _createResourceCommand.ExecuteAsync<IChefIngredientsChestView>(
                            _chefResourcesPathResolver.GetCollectIngredientsChestPath(model.ChefId, chestGroup.Type,
                                chestGroup.ChestSkin), DownloadSettings.WithHighPriority, token)
                        .AsInterfaceAsync<IChefIngredientsChestView>(),
                    (popup, views) =>
                    {
                        popup.SetChestViews(views);
                    })
                .RunAsync();
        }

        public Task<IOperationResult<IChefCollectIngredientsFromChestWithShufflePopup>>
            CreateCollectFromChestWithShufflePopupAsync(ChefCollectIngredientsFromChestWithShufflePopupModel model,
                ChefCollectIngredientsFromChestPopupConfig config, IViewContext viewContext, CancellationToken token)
        {
            var path = _chefResourcesPathResolver.GetCollectIngredientsPopupPath(
                model.ChefId, ChefCollectIngredientsPopupType.FromChestWithShuffle);
            return new ViewFactoryFlow<IChefCollectIngredientsFromChestWithShufflePopup>(
                    () => CreatePopupAsync<IChefCollectIngredientsFromChestWithShufflePopup>(path, viewContext, token),
                    token, "Create Collect Ingredients From Chest With Shuffle Popup")
                .WithVoid(popup =>
                {
                    CreateIngredientFromChestWithShuffleTemplates(popup, model);
                })
                .WithVoid(popup =>
                {
                    popup.Setup(model.ChestsGroups, model.SummaryIngredients, config);
                })
                .WithSubItems(model.ChestsGroups,
                    chestGroup => _createResourceCommand.ExecuteAsync<IChefIngredientsChestView>(
                            _chefResourcesPathResolver.GetIngredientsChestWithShufflePath(model.ChefId, chestGroup.Type,
                                chestGroup.ChestSkin), DownloadSettings.WithHighPriority, token)
                        .AsInterfaceAsync<IChefIngredientsChestView>(),
                    (popup, views) =>
                    {
                        popup.SetChestViews(views);
                    })
                .RunAsync();
        }

        /// <summary>
        /// Shared loader for every popup type: it uses default download priority and the caller's
        /// view context, while chest views are loaded at high priority without one.
        /// </summary>
        private Task<IOperationResult<TView>> CreatePopupAsync<TView>(string path,
            IViewContext viewContext,
            CancellationToken token) where TView : IChefCollectIngredientsPopupBase
        {
            return _createResourceCommand
                .ExecuteAsync<TView>(path, DownloadSettings.Default, viewContext, token)
                .AsInterfaceAsync<TView>();
        }

        /// <summary>
        /// For the plain popup, the template count comes from model.Ingredients, and Setup(model)
        /// runs right after the templates are created.
        /// </summary>
        private void CreateIngredientTemplates(IChefCollectIngredientsPopup popup,
            ChefCollectIngredientsPopupModel model)
        {
            var ingredientTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(
                model.ChefId, ChefIngredientTemplateType.CollectIngredientsPopup);
            // Example: a model with 5 ingredients gets 5 ingredient templates.
            popup.CreateIngredientTemplates(ingredientTemplatePath, model.Ingredients.Count);
            popup.Setup(model);
        }

        /// <summary>
        /// The template count comes from SummaryIngredients, not from the chest groups, and the
        /// ingredient and summary template sets use the same count.
        /// </summary>
        private void CreateIngredientFromChestTemplates(IChefCollectIngredientsFromChestPopup fromChestPopup,
            ChefCollectIngredientsFromChestPopupModel model, bool needAutoClose)
        {
            var ingredientsCount = model.SummaryIngredients.Count;
            var ingredientTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(
                model.ChefId, ChefIngredientTemplateType.CollectIngredientsPopup);
            fromChestPopup.CreateIngredientTemplates(ingredientTemplatePath, ingredientsCount);
            // Summary templates are created only when auto-close is requested, so with
            // needAutoClose false the popup gets ingredient templates only.
            if (needAutoClose)
            {
                var summaryTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(
                    model.ChefId, ChefIngredientTemplateType.CollectIngredientsPopup);
                fromChestPopup.CreateIngredientsSummaryTemplates(summaryTemplatePath, ingredientsCount);
            }
        }

        /// <summary>
        /// Unlike the plain chest variant, both template sets are always created, and each uses its
        /// own shuffle-specific template type.
        /// </summary>
        private void CreateIngredientFromChestWithShuffleTemplates(
            IChefCollectIngredientsFromChestWithShufflePopup popup,
            ChefCollectIngredientsFromChestWithShufflePopupModel model)
        {
            var ingredientsCount = model.SummaryIngredients.Count;
            var ingredientTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(
                model.ChefId, ChefIngredientTemplateType.CollectIngredientsPopupWithShuffle);
            popup.CreateIngredientTemplates(ingredientTemplatePath, ingredientsCount);

            var summaryTemplatePath = _chefResourcesPathResolver.GetIngredientTemplatePath(
                model.ChefId, ChefIngredientTemplateType.CollectIngredientsPopupSummaryWithShuffle);
            popup.CreateIngredientsSummaryTemplates(summaryTemplatePath, ingredientsCount);
        }
    }
}
