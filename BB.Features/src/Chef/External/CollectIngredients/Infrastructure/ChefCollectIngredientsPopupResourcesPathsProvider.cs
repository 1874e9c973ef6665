/*
 * Supplies the resource paths that the collect-ingredients popup needs for a chef, all resolved
 * through the chef resources path resolver. Every method is a lazy iterator. The resolver is
 * called only while the caller enumerates, and it is called again on each new enumeration.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.FromChest;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.External.CollectIngredients.Infrastructure
{
    internal class ChefCollectIngredientsPopupResourcesPathsProvider : IChefCollectIngredientsPopupResourcesPathsProvider
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;

        public ChefCollectIngredientsPopupResourcesPathsProvider(IChefResourcesPathResolver chefResourcesPathResolver)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
        }

        public IEnumerable<string> GetPaths(int chefId)
        {
            // Three bundle ids come back in a fixed order: the popup, the ingredient template, and
            // the summary ingredient template.
            yield return _chefResourcesPathResolver.GetCollectIngredientsPopupBundleId(chefId);
            yield return _chefResourcesPathResolver.GetCollectPopupIngredientTemplateBundleId(chefId);
            yield return _chefResourcesPathResolver.GetCollectPopupSummaryIngredientTemplateBundleId(chefId);
        }

        public IEnumerable<string> GetChestPaths(int chefId, IEnumerable<ChefChestsGroupModel> chestGroups)
        {
            // Yields one chest path per group, built from the chef id, the group's chest type and
            // its skin. An empty group sequence yields no paths.
            foreach (ChefChestsGroupModel chestsGroupModel in chestGroups)
            {
                yield return _chefResourcesPathResolver.GetCollectIngredientsChestPath(chefId, chestsGroupModel.Type, chestsGroupModel.ChestSkin);
            }
        }

        public IEnumerable<string> GetChestPaths(int chefId, IEnumerable<ChefChestsGroupWithShuffleModel> chestGroups)
        {
            // This overload does the same for groups that carry shuffle counts, and it ignores the
            // shuffle data.
            foreach (ChefChestsGroupWithShuffleModel chestsGroupModel in chestGroups)
            {
                yield return _chefResourcesPathResolver.GetCollectIngredientsChestPath(chefId, chestsGroupModel.Type, chestsGroupModel.ChestSkin);
            }
        }
    }
}
