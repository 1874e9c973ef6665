/*
 * Maps each chef popup page to its controller for the foodie variant and creates it through the
 * create-controller command. It matches the chef factory, except that Main and Kitchen build
 * ChefMainPageController with no parameters, so parameters passed for those pages are not used.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.FoodieMain;
using BB.Features.Chef.Popup.GoldenPantry;
using BB.Features.Chef.Popup.Leaderboard;
using BB.Features.Chef.Popup.Pantry;
using BB.Features.Chef.Popup.Rules;
using BB.Features.Chef.Popup.TiersMap;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Infrastructure
{
internal class FoodiePageScopedControllerFactory : IChefPageScopedControllerFactory
{
    public FoodiePageScopedControllerFactory(ICreateControllerCommand createControllerCommand)
    {
      _createControllerCommand = createControllerCommand;
    }
    
    /// <summary>
    /// Undefined throws NotSupportedException and out-of-range values throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    public ChefPageControllerBase Create(ChefPage page, IContainer container, IViewContext viewContext, ChefPageParametersBase parameters)
    {
      switch (page)
      {
        case ChefPage.Main:
        case ChefPage.Kitchen:
          return CreateInternal<ChefMainPageController>(container, viewContext);
          case ChefPage.Pantry:
          // Only the pantry page receives a child of the given view context.
          return CreateInternal<ChefPantryPageController>(container, viewContext.CreateChild());
          case ChefPage.GoldenPantry:
          return CreateInternal<ChefGoldenPantryPageController>(container, viewContext);
          case ChefPage.Rules:
          return CreateInternal<ChefRulesPageController>(container, viewContext);
          case ChefPage.Leaderboard:
          return CreateInternal<ChefLeaderboardPageController, ChefLeaderBoardPageParameters>(container, viewContext, parameters);
          case ChefPage.TiersMap:
          return CreateInternal<ChefTiersMapPageController, ChefTiersMapPageParameters>(container, viewContext, parameters);
          case ChefPage.Garden:
          return CreateInternal<Garden.ChefGardenPageControllerBase, Garden.ChefGardenPageParameters>(container, viewContext, parameters);
          case ChefPage.Undefined:
          throw new NotSupportedException();
        default:
          throw new ArgumentOutOfRangeException("page", page, null);
      }
    }
    
    /// <summary>
    /// Used for pages that take no parameters; the created controller is cast back to the page
    /// controller base.
    /// </summary>
    private ChefPageControllerBase CreateInternal<TController>(IContainer container, IViewContext viewContext) where TController : ChefPageControllerBase
    {
      return (ChefPageControllerBase)_createControllerCommand.CreateController<TController>((Action<TController>)null, viewContext, (ContainerNode)null, container);
    }
    
    /// <summary>
    /// Parameters are cast with as, so a parameters object of the wrong type arrives as null. The
    /// callback and container node are always null.
    /// </summary>
    private ChefPageControllerBase CreateInternal<TController, TParameters>(IContainer container, IViewContext viewContext, ChefPageParametersBase parameters) where TController : ChefPageControllerBase where TParameters : class
    {
      return (ChefPageControllerBase)_createControllerCommand.CreateController<TController, TParameters>(parameters as TParameters, (Action<TController>)null, viewContext, (ContainerNode)null, container);
    }

    private readonly ICreateControllerCommand _createControllerCommand;
}
}
