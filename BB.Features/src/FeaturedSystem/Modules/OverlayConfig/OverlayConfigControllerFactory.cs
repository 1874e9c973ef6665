/*
 * Builds an OverlayConfigController for features of type Overlay that contain at least one
 * OverlayConfig component, resolving it through the controller factory with the caller's view
 * context. Any other feature gets an empty OperationResult instead of a controller.
 */
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig
{
    public class OverlayConfigControllerFactory : IFeatureControllerFactory
    {
        private readonly IControllerFactory _controllerFactory;
        public OverlayConfigControllerFactory(IControllerFactory controllerFactory)
        {
            _controllerFactory = controllerFactory;
        }

        public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature, IViewContext viewContext)
        {
            if (feature.Type == FeatureType.Overlay)
            {
                // An Overlay feature without an OverlayConfig component is not handled here and
                // falls through to the empty result.
                var isOverlayConfig = feature.Components.Any(x => x.Type == ComponentType.OverlayConfig);
                if (isOverlayConfig)
                {
                    var parameters = new FeatureControllerParameters(feature, true, true);

                    // The built controller is cast to FeatureControllerBase and wrapped as the
                    // successful result.
                    var controller = (FeatureControllerBase)await _controllerFactory
                                                             .CreateEx<OverlayConfigController, FeatureControllerParameters>(parameters)
                                                             .WithContext(viewContext)
                                                             .BuildAsync();

                    return new OperationResult<FeatureControllerBase>(controller);
                }
            }

            return new OperationResult<FeatureControllerBase>();
        }
    }
}
