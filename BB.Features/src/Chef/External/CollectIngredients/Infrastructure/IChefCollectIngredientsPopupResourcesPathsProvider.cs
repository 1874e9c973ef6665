/*
 * Lists the resource paths for a chef, plus chest paths for either plain or shuffle chest groups.
 * Which GetChestPaths overload is called depends on the element type of the group sequence passed
 * in.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.CollectIngredients.FromChest;

namespace BB.Features.Chef.External.CollectIngredients.Infrastructure
{
    internal interface IChefCollectIngredientsPopupResourcesPathsProvider
    {
        IEnumerable<string> GetPaths(int chefId);
        IEnumerable<string> GetChestPaths(int chefId, IEnumerable<ChefChestsGroupModel> chestGroups);
        IEnumerable<string> GetChestPaths(int chefId, IEnumerable<ChefChestsGroupWithShuffleModel> chestGroups);
    }
}
