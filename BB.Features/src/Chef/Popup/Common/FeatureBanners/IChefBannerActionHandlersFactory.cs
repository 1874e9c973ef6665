/*
 * Builds the action handlers for a featured system banner from the controller and the FeatureModel
 * it shows.
 */
using BB.Controllers;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
	internal interface IChefBannerActionHandlersFactory
	{
		IComponentActionHandler[] Create(ControllerBase controller, FeatureModel model);
	}
}
