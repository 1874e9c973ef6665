/*
 * Supplies paths to pre-download when the dish to be cooked is the last uncooked one in the
 * restaurant's last regular category. It yields the secret category unlocked overlay path and then
 * the secret category unlock animation path.
 */
namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure {
    using System.Collections.Generic;
    using BB.Features.Chef.Domain.Models;
    using BB.Features.Chef.Infrastructure;
    using BB.Features.Chef.Domain.Sessions;

    internal class ChefMenuCompletionResourcesPathsProvider : IChefCookingResourcesPathsProvider
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;

        public ChefMenuCompletionResourcesPathsProvider(IChefResourcesPathResolver pathResolver, ChefSession chefSession)
        {
            _pathResolver = pathResolver;
            _chefSession = chefSession;
        }

        public IEnumerable<string> GetPaths(DishModel dish)
        {
            // Any other dish yields no paths, so this provider adds nothing to the download set
            // for it.
            if (dish.IsLastNotCookedDishInCategory && dish.Category == _chefSession.Restaurant.LastRegularCategory)
            {
                yield return _pathResolver.GetSecretCategoryUnlockedOverlayPath(_chefSession.Id);
                yield return _pathResolver.GetSecretCategoryUnlockAnimationPath(_chefSession.Id);
            }
        }
    }
}
