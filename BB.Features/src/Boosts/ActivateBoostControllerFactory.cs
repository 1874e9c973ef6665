/*
 * Creates ActivateBoostController for features whose asset is listed in
 * FeaturedSystemAssetNames.BoostPopups, and hands every other feature back as an empty result. The
 * controller it builds gets the inbox API-call handler as its custom action handler, and that
 * handler is what produces the ApiCall actions the controller watches.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.GiftCenter.FeaturedSystem;
using BB.Features.Resources;
using BB.Utils;
using Core;

namespace BB.Features.Boosts {
  internal class ActivateBoostControllerFactory : IFeatureControllerFactory {
    private readonly IControllerFactory _controllerFactory;
    private readonly IInboxApiCallActionHandler _inboxApiCallActionHandler;

    public ActivateBoostControllerFactory(
        IControllerFactory controllerFactory,
        IInboxApiCallActionHandler inboxApiCallActionHandler) {
      _controllerFactory = controllerFactory;
      _inboxApiCallActionHandler = inboxApiCallActionHandler;
    }

    public async Task<OperationResult<FeatureControllerBase>> CreateAsync(
        FeatureModel feature,
        IViewContext viewContext) {
      // Null-safe asset check: a feature with no asset compares as null, not true, and so falls
      // through to the empty result.
      if (feature.Asset?.In(FeaturedSystemAssetNames.BoostPopups) == true) {
        var parameters =
            new FeatureControllerParameters(feature, true, true) {
              CustomHandlers =
                  new IComponentActionHandler[] { _inboxApiCallActionHandler }
            };
        // The controller is built through the container with these parameters and bound to the
        // caller's view context.
        return new OperationResult<FeatureControllerBase>(
            await _controllerFactory
                .CreateEx<ActivateBoostController, FeatureControllerParameters>(parameters)
                .WithContext(viewContext)
                .BuildAsync());
      }

      return new OperationResult<FeatureControllerBase>();
    }
  }
}
