/*
 * Supplies the category-complete overlay path for pre-download. This happens when the dish about
 * to be cooked is the last uncooked one in its category, unless that category is the restaurant's
 * last secret category; otherwise nothing is yielded.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure {
    using System.Collections.Generic;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Chef.Domain.Sessions;

    internal class ChefCategoryCompletionResourcesPathsProvider : IChefCookingResourcesPathsProvider
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;

        public ChefCategoryCompletionResourcesPathsProvider(IChefResourcesPathResolver pathResolver, ChefSession chefSession)
        {
            _pathResolver = pathResolver;
            _chefSession = chefSession;
        }

        public IEnumerable<string> GetPaths(DishModel dish)
        {
            // Example: the final dish of a regular category yields one path, while the final dish
            // of the last secret category yields none.
            if (dish.IsLastNotCookedDishInCategory && dish.Category != _chefSession.Restaurant.LastSecretCategory)
            {
                yield return _pathResolver.GetCategoryCompleteOverlayPath(_chefSession.Id);
            }
        }
    }
}
