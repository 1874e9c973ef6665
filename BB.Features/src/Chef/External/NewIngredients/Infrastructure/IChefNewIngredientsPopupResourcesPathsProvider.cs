/*
 * Provider contract that returns resource paths for a chef and popup type, and chest paths for a
 * chef's chest groups.
 */
using BB.Features.Chef.External.NewIngredients.FromChest;
using System.Collections.Generic;

namespace BB.Features.Chef.External.NewIngredients.Infrastructure {
    internal interface IChefNewIngredientsPopupResourcesPathsProvider {
        IEnumerable<string> GetPaths(int chefId, ChefNewIngredientsPopupType popupType);
        IEnumerable<string> GetChestPaths(int chefId, IEnumerable<ChefChestsGroupModel> chestGroups);
    }
}
