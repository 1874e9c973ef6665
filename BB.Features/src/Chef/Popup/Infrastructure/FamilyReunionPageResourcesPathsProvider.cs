/*
 * Extends the main page resource list with the special dish logos when the restaurant offers a
 * special dish. The resolver and session passed to the base class are also kept here for that
 * purpose.
 */
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.EconomyChange;
using BB.Features.Tutorial.Steps;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal class FamilyReunionPageResourcesPathsProvider : ChefPageResourcesPathsProvider
    {
        private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
        private readonly ChefSession _chefSession;

        public FamilyReunionPageResourcesPathsProvider(IChefResourcesPathResolver chefResourcesPathResolver,
            ChefSession chefSession, ITutorialStepsRepository tutorialStepsRepository,
            IEconomyChangePathResolver economyChangePathResolver, IChefFeaturesAreaTabProvider featuresAreaTabProvider)
            : base(chefResourcesPathResolver, chefSession, tutorialStepsRepository, economyChangePathResolver,
                featuresAreaTabProvider)
        {
            _chefResourcesPathResolver = chefResourcesPathResolver;
            _chefSession = chefSession;
        }

        /// <summary>
        /// Base paths come first and the special dish logos are added after them.
        /// </summary>
        protected override IEnumerable<string> GetMainPageAdditionalResourcePaths() =>
            base.GetMainPageAdditionalResourcePaths().Concat(GetSpecialDishAdditionalResourcePaths());

        /// <summary>
        /// This iterator checks availability only when it is enumerated, not when it is called. It
        /// yields nothing when no special dish is available.
        /// </summary>
        private IEnumerable<string> GetSpecialDishAdditionalResourcePaths()
        {
            if (_chefSession.Restaurant.IsSpecialDishAvailable)
            {
                // Yields three paths for the same dish id, one for each logo owner: feature area,
                // cooking animation and kitchen background.
                yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id,
                    _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.FeatureArea);

                yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id,
                    _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.CookingAnimation);

                yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id,
                    _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.KitchenBackground);
            }
        }
    }
}
