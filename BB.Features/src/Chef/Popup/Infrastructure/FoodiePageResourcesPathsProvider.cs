/*
 * Foodie variant of the page path provider. Only the fixed Main and Kitchen paths change; every
 * other page and Main's optional tab banner are inherited from the base class.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Tutorial.Steps;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class FoodiePageResourcesPathsProvider : ChefPageResourcesPathsProvider
{
    public FoodiePageResourcesPathsProvider(IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession, ITutorialStepsRepository tutorialStepsRepository, IChefFeaturesAreaTabProvider featuresAreaTabProvider)
      : base(chefResourcesPathResolver, chefSession, tutorialStepsRepository, featuresAreaTabProvider)
    {
      // The base fields are private, so the resolver and session are stored again here for the
      // override.
      _chefResourcesPathResolver = chefResourcesPathResolver;
      _chefSession = chefSession;
    }
    
    /// <summary>
    /// Replaces the base list entirely, so no ingredient templates or special-dish logos are
    /// requested.
    /// </summary>
    protected override IEnumerable<string> GetMainPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetFoodieMainPageBackgroundPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetFoodieMenuViewPath(_chefSession.Id);
    }

    
    private readonly ChefSession _chefSession;
    private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
}
}
