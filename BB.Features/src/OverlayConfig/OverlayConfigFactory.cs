/*
 * Builds an OverlayConfigController only for Overlay features that carry an OverlayConfig
 * component, passing the feature as parameters and binding the given view context. Any other
 * feature gets an empty result with no controller, so the caller can tell it is not handled here.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Components.Model;
using Core;
using System.Linq;
using System.Threading.Tasks;

namespace BB.Features.OverlayConfig
{
	public class OverlayConfigFactory : IFeatureControllerFactory
	{
		private readonly IControllerFactory _controllerFactory;

		public OverlayConfigFactory(IControllerFactory controllerFactory)
		{
			_controllerFactory = controllerFactory;
		}

		public async Task<OperationResult<FeatureControllerBase>> CreateAsync(FeatureModel feature,
			IViewContext viewContext)
		{
			if (feature.Type == FeatureType.Overlay &&
			    feature.Components.Any(x => x.Type == ComponentType.OverlayConfig))
			{
				var parameters = new FeatureControllerParameters(feature);

				var controller =
					await _controllerFactory.CreateEx<OverlayConfigController, FeatureControllerParameters>(parameters)
						.WithContext(viewContext)
						.BuildAsync();

				return new OperationResult<FeatureControllerBase>(controller);
			}

			// Empty result means this factory declines the feature.
			return new OperationResult<FeatureControllerBase>();
		}
	}
}
