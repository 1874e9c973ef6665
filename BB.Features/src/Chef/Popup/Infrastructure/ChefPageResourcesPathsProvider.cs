/*
 * Lists the asset paths a chef popup page needs, based on the page, the current chef session,
 * tutorial progress and the selected features-area tab. GetPaths joins two sequences for the page:
 * fixed additional paths, then optional paths that depend on runtime state. Every path comes from
 * the resolver and is keyed by the session id. All the sequences are lazy iterators joined with
 * Concat, so the resolver, session and tutorial repository are consulted only when a caller
 * enumerates the result, and each enumeration reads their state again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Main.BannersPanel;
using BB.Features.Chef.Popup.Main.Headers;
using BB.Features.Chef.Popup.Main.SpecialDish.Logo;
using BB.Features.Tutorial.Steps;
using Core.Utils;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class ChefPageResourcesPathsProvider : IChefPageResourcesPathsProvider
{
    public ChefPageResourcesPathsProvider(IChefResourcesPathResolver chefResourcesPathResolver, ChefSession chefSession, ITutorialStepsRepository tutorialStepsRepository, IChefFeaturesAreaTabProvider featuresAreaTabProvider)
    {
      _chefResourcesPathResolver = chefResourcesPathResolver;
      _chefSession = chefSession;
      _tutorialStepsRepository = tutorialStepsRepository;
      _featuresAreaTabProvider = featuresAreaTabProvider;
    }
    
    /// <summary>
    /// Additional paths come before optional ones. For example, the Main page with a special dish
    /// available and the Mission tab selected gives 12 fixed paths, 3 special-dish logos and 1
    /// banner path, 16 in all. Kitchen gives the same 15 fixed paths but no optional path.
    /// </summary>
    public IEnumerable<string> GetPaths(ChefPage page)
    {
      return GetAdditionalResourcePaths(page).Concat(GetOptionalResourcePaths(page));
    }
    
    /// <summary>
    /// Main and Kitchen share this list, and it is virtual, so a subclass can replace the whole
    /// main-page list and keep every other page's paths.
    /// </summary>
    protected virtual IEnumerable<string> GetMainPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.Kitchen);
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.KitchenCookAnimation);
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.MenuDish);
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.MenuDishMissingIngredientIndication);
      yield return _chefResourcesPathResolver.GetBannersPanelViewPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetMainBackgroundPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetMainPageBackgroundPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetGiftCenterRestrictedIconPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetGiftCenterTooltipPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetHeaderPath(_chefSession.Id, ChefHeaderType.Regular);
      yield return _chefResourcesPathResolver.GetHeaderPath(_chefSession.Id, ChefHeaderType.CookOffChallenge);
      yield return _chefResourcesPathResolver.GetMenuDishViewPath(_chefSession.Id);
      // The three logo paths need the special dish id, so they are requested only while the
      // restaurant reports the dish as available.
      if (_chefSession.Restaurant.IsSpecialDishAvailable)
      {
        yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id, _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.FeatureArea);
        yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id, _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.CookingAnimation);
        yield return _chefResourcesPathResolver.GetSpecialDishLogoPath(_chefSession.Id, _chefSession.Restaurant.SpecialDish.Id, SpecialDishLogoOwnerType.KitchenBackground);
      }
    }
    
    /// <summary>
    /// Pages without a case here, such as Rules, Garden and Undefined, fall back to
    /// Array&lt;string&gt;.Empty instead of throwing.
    /// </summary>
    private IEnumerable<string> GetAdditionalResourcePaths(ChefPage page)
    {
      switch (page)
      {
        case ChefPage.Main:
        case ChefPage.Kitchen:
          return GetMainPageAdditionalResourcePaths();
          case ChefPage.Pantry:
          return GetPantryPageAdditionalResourcePaths();
          case ChefPage.GoldenPantry:
          return GetGoldenPantryPageAdditionalResourcePaths();
          case ChefPage.TiersMap:
          return GetTiersMapPageAdditionalResourcePaths();
          case ChefPage.Leaderboard:
          return GetLeaderBoardPageAdditionalResourcePaths();
        default:
          return Array<string>.Empty;
      }
    }
    
    /// <summary>
    /// TiersMap needs only the splash screen, which Leaderboard also requests.
    /// </summary>
    private IEnumerable<string> GetTiersMapPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetChefSplashScreenPath(_chefSession.Id);
    }
    
    private IEnumerable<string> GetPantryPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.Pantry);
      yield return _chefResourcesPathResolver.GetGiftCenterRestrictedIconPath(_chefSession.Id);
      yield return _chefResourcesPathResolver.GetGiftCenterTooltipPath(_chefSession.Id);
    }
    
    private IEnumerable<string> GetGoldenPantryPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetIngredientTemplatePath(_chefSession.Id, ChefIngredientTemplateType.GoldenPantry);
    }
    
    /// <summary>
    /// Only Main and GoldenPantry have state-dependent extras, so Kitchen shares Main's fixed paths
    /// but not its tab banner.
    /// </summary>
    private IEnumerable<string> GetOptionalResourcePaths(ChefPage page)
    {
      switch (page)
      {
        case ChefPage.Main:
          return GetMainPageOptionalResourcePaths();
          case ChefPage.GoldenPantry:
          return GetGoldenPantryPageOptionalResourcePaths();
        default:
          return Array<string>.Empty;
      }
    }
    
    /// <summary>
    /// Yields at most one path, and nothing when the current tab type has no mapped view.
    /// </summary>
    private IEnumerable<string> GetMainPageOptionalResourcePaths()
    {
      string path;
      if (TryGetCurrentFeaturesAreaTabResourcePath(out path))
        yield return path;
    }
    
    /// <summary>
    /// Maps the tab that the features-area provider reports as current to its view path. Tab types
    /// without a case fall through to the end and return a null path and false.
    /// </summary>
    private bool TryGetCurrentFeaturesAreaTabResourcePath(out string path)
    {
      switch (_featuresAreaTabProvider.GetCurrentTabType())
      {
        case BannersPanelTabType.Mission:
          path = _chefResourcesPathResolver.GetMissionBannerViewPath(_chefSession.Id);
          return true;
        case BannersPanelTabType.Garden:
          path = _chefResourcesPathResolver.GetGardenFeatureAreaViewPath(_chefSession.Id);
          return true;
        case BannersPanelTabType.LeaderBoard:
          path = _chefResourcesPathResolver.GetLeaderBoardPreviewBannerViewPath(_chefSession.Id);
          return true;
        // The slider shows the special-dish banner while the dish is available and the coming-soon
        // view otherwise.
        case BannersPanelTabType.Slider:
          if (_chefSession.Restaurant.IsSpecialDishAvailable)
          {
            path = _chefResourcesPathResolver.GetSpecialDishBannerViewPath(_chefSession.Id);
            return true;
          }
          if (!_chefSession.Restaurant.IsSpecialDishAvailable)
          {
            path = _chefResourcesPathResolver.GetSpecialDishComingSoonViewPath(_chefSession.Id);
            return true;
          }

          
          break;
      }
      path = null;
      return false;
    }
    
    /// <summary>
    /// The golden pantry tutorial asset is loaded only while its tutorial step is still incomplete.
    /// </summary>
    private IEnumerable<string> GetGoldenPantryPageOptionalResourcePaths()
    {
      if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefGoldenPantryTutorial))
        yield return _chefResourcesPathResolver.GetGoldenPantryTutorialPath(_chefSession.Id);
    }
    
    /// <summary>
    /// The splash screen is always requested. The rules popup is requested only until the rules
    /// step is completed, and the class-change popup only when the leaderboard config asks for the
    /// level-up animation, so this list holds one to three paths.
    /// </summary>
    private IEnumerable<string> GetLeaderBoardPageAdditionalResourcePaths()
    {
      yield return _chefResourcesPathResolver.GetChefSplashScreenPath(_chefSession.Id);
      if (!_tutorialStepsRepository.IsStepCompleted(TutorialStepId.ChefLeaderBoardRulesStep))
        yield return _chefResourcesPathResolver.GetLeaderBoardRulesPopupPath(_chefSession.Id);
      if (_chefSession.LeaderBoardConfig.ShouldShowLevelUpAnimation)
        yield return _chefResourcesPathResolver.GetLeaderBoardClassChangePopupPath(_chefSession.Id);
    }

    
    /// <summary>
    /// These fields are private, so a subclass that needs the session or resolver keeps its own
    /// references.
    /// </summary>
    private readonly ChefSession _chefSession;
    private readonly IChefResourcesPathResolver _chefResourcesPathResolver;
    private readonly IChefFeaturesAreaTabProvider _featuresAreaTabProvider;
    private readonly ITutorialStepsRepository _tutorialStepsRepository;
}
}
