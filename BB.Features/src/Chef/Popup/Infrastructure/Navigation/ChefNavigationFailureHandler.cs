/*
 * Decides whether a failed page navigation closes the chef popup. It closes the popup when
 * tutorial steps are pending, a cooking flow is running, or the failed transition is not one of
 * the tolerated pairs.
 */
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;

namespace BB.Features.Chef.Popup.Infrastructure.Navigation
{
internal class ChefNavigationFailureHandler : IChefNavigationFailureHandler
{
  public ChefNavigationFailureHandler(IChefTutorialStepsHolder tutorialStepsHolder,
    IChefCookingFlowManager cookingFlowManager, IChefNavigationService navigationService)
  {
    _tutorialStepsHolder = tutorialStepsHolder;
    _cookingFlowManager = cookingFlowManager;
    _navigationService = navigationService;
  }

  public void Handle(ChefPage fromPage, ChefPage toPage)
  {
    if (_tutorialStepsHolder.HasSteps ||
        _cookingFlowManager.FlowInProgress ||
        ShouldCloseChefOnNavigationFailure(fromPage, toPage))
    {
       _navigationService.CloseChef();
    }
  }
  
  /// <summary>
  /// Returns false for Pantry to GoldenPantry, TiersMap to Leaderboard, Garden to Pantry, and any
  /// failure leaving Main or Kitchen. Every other pair returns true; for example, Rules to Pantry
  /// returns true.
  /// </summary>
  private static bool ShouldCloseChefOnNavigationFailure(ChefPage fromPage, ChefPage toPage)
  {
    switch (fromPage)
    {
      case ChefPage.Pantry:
        if (toPage == ChefPage.GoldenPantry) return false;
        break;
      case ChefPage.TiersMap:
        if (toPage == ChefPage.Leaderboard) return false;
        break;
      case ChefPage.Garden:
        if (toPage == ChefPage.Pantry) return false;
        break;
      case ChefPage.Main:
        return false;
      case ChefPage.Kitchen:
        return false;
    }

    return true;
  }
  
  private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
  private readonly IChefCookingFlowManager _cookingFlowManager;
  private readonly IChefNavigationService _navigationService;
}
}
